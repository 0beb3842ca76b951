using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FoodButton : MonoBehaviour {
    public Button       Button;
    public Transform    FoodAttach;
    public RawImage     FoodImage;

    private Food        m_Food;

    /// <summary>
    /// Read-only view of the food last given to SetFood; it is null when none is set.
    /// </summary>
    public Food Food {
        get { return m_Food; }
    }

    /// <summary>
    /// Binds a food to a button image, and MoveFoodTo animates that image toward a target. SetFood
    /// resets the image and loads its texture from Resources by ImageName. The image is hidden when
    /// the food is null or no resource loads. Both methods stop the running move first, so a new
    /// food or a new move cancels the one in progress.
    /// </summary>
    public void SetFood( Food food ) {
        StopCoroutine( "Co_MoveFoodTo" );
        
        m_Food = food;

        // A previous move or shrink may have left the image displaced or scaled to zero, so its
        // transform is reset here.
        FoodImage.transform.localPosition = Vector3.zero;
        FoodImage.transform.localRotation = Quaternion.identity;
        FoodImage.transform.localScale = Vector3.one;
       
        
        if ( m_Food == null ) {
            FoodImage.enabled = false;
        } else {
            // Resources.Load returns null for a missing path, which disables the image.
            Object imageObj = Resources.Load( food.ImageName );
            FoodImage.enabled = ( imageObj != null );
            FoodImage.texture = imageObj as Texture;
        }
    }

    /// <summary>
    /// The default of −1 skips the hold and the shrink. A shrink duration of 0 divides by zero to
    /// infinity and sets the scale to zero at once.
    /// </summary>
    public void MoveFoodTo( Transform to, float moveDuration, float holdDuration = -1f, float shrinkDuration = -1f ) {
        StopCoroutine( "Co_MoveFoodTo" );
        StartCoroutine( "Co_MoveFoodTo", new object[] {
            to, moveDuration, holdDuration, shrinkDuration
        } );
    }

    private IEnumerator Co_MoveFoodTo( object[] args ) {
        Transform to = (Transform)args[0];
        Transform from = FoodAttach;

        float elapsedTime = 0f;
        float moveDuration = (float)args[1];
        float holdDuration = (float)args[2];
        float shrinkDuration = (float)args[3];
        
        // Move to the eating area
        while ( true ) {                       
            elapsedTime += Time.deltaTime;
            // A move duration of 0 gives an infinite t on the first frame, so the image goes
            // straight to the target.
            float t = elapsedTime / moveDuration;
            if ( t >= 1f ) break;
            // Both endpoints are read every frame, so the image follows them if they move.
            FoodImage.transform.position = Vector3.Lerp( from.position, to.position, t );
            
            yield return null;
        }        
        FoodImage.transform.position = to.position;

        // Hold, if enabled
        if ( holdDuration >= 0f ) {
            yield return new WaitForSeconds( holdDuration );
        }
               
        // Shrink, if enabled
        if ( shrinkDuration >= 0f ) {
            // The shrink starts from the target transform's local scale, not the image's own
            // scale.
            Vector3 fromScale = to.localScale;
            Vector3 toScale = Vector3.zero;
            elapsedTime = 0f;
            while ( true ) {
                elapsedTime += Time.deltaTime;
                float t = elapsedTime / shrinkDuration;
                if ( t >= 1f ) break;
                FoodImage.transform.localScale = Vector3.Lerp( fromScale, toScale, t );

                yield return null;
            }
            FoodImage.transform.localScale = toScale;
        }
    }
}
