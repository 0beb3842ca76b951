using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game itself: one instance that every script reads through Core.Instance. It holds the
/// scene's shared objects, the user, the mission being played, shields and fitness, and loads the
/// levels. Pausing stops scaled time.
/// </summary>
public class Core : Minigame
{
    private static Core m_Instance = null;

    public PageSet PageSet;
    public FoodData FoodData;
    public Camera GameCamera;
    public GameObject GalaxyFX;

    /// <summary>
    /// Every star of the map, in the order MapPage places their buttons.
    /// </summary>
    public Star[] Stars;

    public MapLevel MapLevel;
    public LearningLevel LearningLevel;
    public CampaignLevel CampaignLevel;
    public AssessmentLevel AssessmentLevel;
    public ForcedChoiceLevel ForcedChoiceLevel;
    public OutroLevel OutroLevel;

    public FoodButton FoodButtonLeft;
    public FoodButton FoodButtonRight;
    public FoodInfo FoodInfoLeft;
    public FoodInfo FoodInfoRight;
    public Nutrients NutrientsLeft;
    public Nutrients NutrientsRight;

    public Meter CarbsMeter;
    public Meter VitaminsMeter;
    public Meter ProteinMeter;
    public Meter FiberMeter;
    public Meter FatMeter;
    public FitnessMeter FitnessMeter;

    /// <summary>
    /// Nutrient amounts the meters above show; the stages set the meters to them at 0.
    /// </summary>
    public float Carbs;
    public float Vitamins;
    public float Protein;
    public float Fiber;
    public float Fat;

    public bool EnableQuickPlay;
    public bool EnableCheats;
    public bool EnableDebugging;

    /// <summary>
    /// Seconds without a face (or hand) in a row before the runner pushes its warning page.
    /// </summary>
    public float FaceWarningTimeout = 5.0f;
    public float HandWarningTimeout = 5.0f;

    private Mission m_CurrentMission;
    private bool m_InputEnabled = true;
    private int m_Shields;
    private int m_FitnessLevel;

    private Dictionary<int, string> m_Users = new Dictionary<int, string>();
    private int m_UserId;

    // ////////////////////////////////////////////////////////////////////
    // PROPERTIES

    public static Core Instance { get { return m_Instance; } }

    public CylavelRealSense RealSense { get { return CylavelRealSense.Instance; } }

    /// <summary>
    /// Set by MapPage before LoadMission, which picks the level by the mission's type.
    /// </summary>
    public Mission CurrentMission { get { return m_CurrentMission; } set { m_CurrentMission = value; } }

    /// <summary>
    /// Cleared by the stages while their outros play; they keep the UI selection empty meanwhile.
    /// </summary>
    public bool InputEnabled { get { return m_InputEnabled; } set { m_InputEnabled = value; } }

    public int Shields { get { return m_Shields; } }

    /// <summary>
    /// Levels 0 to 5 of the forced choice round; it may go below 0 on wrong picks.
    /// </summary>
    public int FitnessLevel { get { return m_FitnessLevel; } set { m_FitnessLevel = value; } }

    /// <summary>
    /// FitnessLevel as the fraction of the top level that the fitness meter shows, from 0 to 1.
    /// </summary>
    public float Fitness { get { return Mathf.Clamp01(m_FitnessLevel / 5.0f); } }

    public int UserId { get { return m_UserId; } }

    public string UserName
    {
        get
        {
            string userName;
            m_Users.TryGetValue(m_UserId, out userName);
            return userName ?? string.Empty;
        }
    }


    // ////////////////////////////////////////////////////////////////////
    // MONOBEHAVIOURS

    protected override void Awake()
    {
        base.Awake();

        // The last one created wins, like CylavelRealSense.
        m_Instance = this;
        PauseStateChanged += Core_PauseStateChanged;
    }

    protected override void Start()
    {
        base.Start();

        FoodData.Load();
        StartLevel(MapLevel);
    }


    // ////////////////////////////////////////////////////////////////////
    // PUBLIC

    /// <summary>
    /// Ends the current level and shows the map again.
    /// </summary>
    public void LoadMap()
    {
        StartLevel(MapLevel);
    }

    /// <summary>
    /// Ends the current level and starts the one that plays CurrentMission's type.
    /// </summary>
    public void LoadMission()
    {
        Level level = null;
        if (m_CurrentMission is LearningMission)
            level = LearningLevel;
        else if (m_CurrentMission is CampaignMission)
            level = CampaignLevel;
        else if (m_CurrentMission is AssessmentMission)
            level = AssessmentLevel;
        else if (m_CurrentMission is ForcedChoiceMission)
            level = ForcedChoiceLevel;
        else if (m_CurrentMission is OutroMission)
            level = OutroLevel;

        if (level == null)
        {
            Debug.LogError("No level plays mission " + (m_CurrentMission != null ? m_CurrentMission.name : "NULL"));
            LoadMap();
            return;
        }

        StartLevel(level);
    }

    /// <summary>
    /// Back to the front of the game: the level ends, every page goes, and the map level starts
    /// afresh with its login.
    /// </summary>
    public void LoadUI()
    {
        EndLevel();
        PageSet.PopAll();
        StartLevel(MapLevel);
    }

    /// <summary>
    /// Adds the user, or renames it, and makes it the active user.
    /// </summary>
    public void ConfigureUser(int userId, string userName)
    {
        m_Users[userId] = userName;
        m_UserId = userId;
    }

    public void SetActiveUser(int userId)
    {
        m_UserId = userId;
    }

    /// <summary>
    /// A user exists once it has a name: the map level sets user 0 up with no name until a login
    /// names it.
    /// </summary>
    public bool UserExists(int userId)
    {
        string userName;
        return m_Users.TryGetValue(userId, out userName) && !string.IsNullOrEmpty(userName);
    }

    /// <summary>
    /// Day 1 of the experiment (also quick play): every star and mission back to its start state,
    /// only the stars of day 1 open.
    /// </summary>
    public void SetupDay1()
    {
        SetupDay(1);
    }

    /// <summary>
    /// Day 2 of the experiment: every star and mission back to its start state, only the stars of
    /// day 2 open, so a child plays the second day's missions without the first day's.
    /// </summary>
    public void SetupDay2()
    {
        SetupDay(2);
    }

    public void ResetShields(int shields)
    {
        m_Shields = Mathf.Max(0, shields);
    }

    /// <summary>
    /// Shields never go below 0.
    /// </summary>
    public void ModifyShields(int delta)
    {
        m_Shields = Mathf.Max(0, m_Shields + delta);
    }


    // ////////////////////////////////////////////////////////////////////
    // PRIVATE

    private void SetupDay(int day)
    {
        m_CurrentMission = null;

        foreach (var star in Stars)
        {
            star.Reset();
            star.Locked = star.Day != day;
        }
    }

    private void Core_PauseStateChanged(Minigame minigame)
    {
        // Scaled time stops while paused; pages that must move meanwhile use unscaled time.
        Time.timeScale = Paused ? 0.0f : 1.0f;
    }
}
