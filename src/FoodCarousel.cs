using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Places one FoodToken per menu item on an ellipse and turns the ring so the focused item sits at
/// FocusRotation degrees. m_FocusIndex is an unbounded integer that GetFocusedItem wraps into
/// range. Co_RotateTo animates the turn and sets m_IsRotating, which blocks new turns. It raises
/// onFocusChanged when a turn ends.
/// </summary>
public class FoodCarousel : MonoBehaviour {
    [System.Serializable]
    public class CarouselItem {
        public FoodToken FoodToken;
        public SingleMenuItem MenuItem;
    }

    [System.Serializable]
    public class FocusChangedEvent : UnityEvent { }

    public ScrollButton RotateLeft;
    public Button Select;
    public ScrollButton RotateRight;
    public GameObject FoodTokenPrefab;

    public Vector2 CarouselRadius = new Vector2(400f, 400f);
    public float FocusRotation = 270f;
    public float RotationSpeed = 0.3f;
    public bool ShowButtonHitboxes;

    private SingleMenu m_Menu;
    private List<CarouselItem> m_Items = new List<CarouselItem>();
    private int m_FocusIndex;
    private bool m_IsRotating;

    private FocusChangedEvent m_FocusChangedEvent = new FocusChangedEvent();
    public FocusChangedEvent onFocusChanged { get { return m_FocusChangedEvent; } }
    public bool IsRotating { get { return m_IsRotating; } }

    void Awake() {
    }

    void Update() {
        // HACK
        float alpha = ShowButtonHitboxes ? 40f / 255f : 0f;
        Color hackColor;

        hackColor = RotateLeft.image.color;
        hackColor.a = alpha;
        RotateLeft.image.color = hackColor;

        hackColor = Select.image.color;
        hackColor.a = alpha;
        Select.image.color = hackColor;

        hackColor = RotateRight.image.color;
        hackColor.a = alpha;
        RotateRight.image.color = hackColor;
    }

    public void SetMenu(SingleMenu menu) {
        // Tokens from the previous menu are destroyed before the new ones are built.
        foreach (CarouselItem item in m_Items) {
            DestroyObject(item.FoodToken.gameObject);
        }
        m_Items.Clear();

        m_Menu = menu;
        for (int i = 0; i < m_Menu.GetSize(); ++i) {
            SingleMenuItem item = m_Menu.GetMenuItem(i);

            FoodToken foodToken = Instantiate(FoodTokenPrefab).GetComponent<FoodToken>();
            foodToken.SetFood(item.Food, FoodToken.FoodState.None);
            foodToken.transform.SetParent(this.transform);

            CarouselItem carouselItem = new CarouselItem();
            carouselItem.FoodToken = foodToken;
            carouselItem.MenuItem = item;
            m_Items.Add(carouselItem);
        }

        m_FocusIndex = 0;
        // Stopping a running rotation and clearing the flag lets RotateTo snap to the new menu.
        StopCoroutine("Co_RotateTo");
        m_IsRotating = false;
        // A duration of 0 snaps the ring. With an empty menu, the layout loop has no items and
        // does nothing.
        RotateTo(0, 0f);
    }

    public CarouselItem GetFocusedItem() {
        // The menu must have at least one item, or % throws. C# % keeps the sign of the left side,
        // so with 5 items, −1 % 5 = −1, and adding 5 gives 4; 7 gives 2.
        int i = m_FocusIndex % m_Items.Count;
        if (i < 0) i += m_Items.Count;
        return m_Items[i];
    }

    public void RefreshCarousel() {
        // Lays the ring out again at the current focus without animating.
        float carouselRotation = ((float)m_FocusIndex / (float)m_Items.Count) * 2f * Mathf.PI;
        UpdateCarousel(carouselRotation);
    }

    public void RotateToRight() {
        // The index is not wrapped. With 5 items, going from 4 to 5 turns from 4/5 of a circle to
        // a full circle, which looks the same as index 0, so the ring never spins back.
        int toIndex = m_FocusIndex + 1;
        RotateTo(toIndex, RotationSpeed);
    }

    public void RotateToLeft() {
        int toIndex = m_FocusIndex - 1;
        RotateTo(toIndex, RotationSpeed);
    }

    public void RotateTo(int index, float duration = 0f) {
        // Requests are dropped, not queued, while the object is inactive or a turn is running.
        if (!this.gameObject.activeSelf || m_IsRotating)
            return;

        if (duration == 0) {
            // Snapping only moves the tokens; m_FocusIndex keeps its value.
            UpdateCarousel(((float)index / (float)m_Items.Count) * 2f * Mathf.PI);
        }
        else {
            StopCoroutine("Co_RotateTo");
            StartCoroutine("Co_RotateTo", new object[] {
                index, duration
            });
        }
    }

    private IEnumerator Co_RotateTo(object[] args) {
        m_IsRotating = true;

        int toIndex = (int)args[0];
        float duration = (float)args[1];
        float elapsedTime = 0f;
        float fromRotation = ((float)m_FocusIndex / (float)m_Items.Count) * 2f * Mathf.PI;
        float toRotation = ((float)toIndex / (float)m_Items.Count) * 2f * Mathf.PI;

        while (true) {
            elapsedTime += Time.deltaTime;
            // The clamp makes the last frame land exactly on toRotation before the loop breaks.
            float t = Mathf.Clamp01(elapsedTime / duration);

            float carouselRotation = Mathf.Lerp(fromRotation, toRotation, t);
            UpdateCarousel(carouselRotation);

            if (t >= 1f) {
                break;
            }

            yield return null;
        }

        // The focus changes only after the animation ends, so GetFocusedItem returns the old item
        // until then.
        m_FocusIndex = toIndex;
        m_IsRotating = false;

        onFocusChanged.Invoke();
    }

    private void UpdateCarousel(float carouselRotation) {
        for (int i = 0; i < m_Items.Count; ++i) {
            CarouselItem item = m_Items[i];
            // Angle = the item's slot angle − the ring rotation + the focus offset. With
            // FocusRotation 270, the item at the focus index lands at 270°, which is the bottom of
            // the ellipse.
            float itemRotation = (((float)i / (float)m_Items.Count) * 2f * Mathf.PI) - carouselRotation + (FocusRotation * Mathf.Deg2Rad);

            Vector3 itemPos = Vector3.zero;
            itemPos.x = Mathf.Cos(itemRotation) * CarouselRadius.x;
            itemPos.y = Mathf.Sin(itemRotation) * CarouselRadius.y;

            // Items lower on screen are drawn larger. With a radius of 400, the focused item at
            // (0, −400) gets scale 1.5, the one opposite at (0, 400) gets 0.5, and items at the
            // sides get 1.
            float itemScale = 1f - (((itemPos.y / CarouselRadius.y) * 0.5f));

            item.FoodToken.transform.localPosition = itemPos;
            item.FoodToken.transform.localScale = new Vector3(itemScale, itemScale, itemScale);
        }
    }
}
