using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the shrinking ring and its inner core, whose radius follows the ring minus
/// circleCoreOffset, so the ring reaches zero as the next ball's spawn timer runs out.
/// </summary>
public class LineRendererScript : MonoBehaviour
{
    private LineRenderer lineRend;

    private SpriteRenderer spriteRenderer;

    private float radius;
    public float startRadius;

    public delegate void OnStartRingShrinkAction();
    public static event OnStartRingShrinkAction OnStartRingShrink;

    public bool startCircle = false;

    public GameObject circleCore;

    public float circleCoreOffset;

    private SegmentMeshScript meshScript;
    private SegmentMeshScript coreMeshScript;
    Coroutine circleShrinkRoutine;

    // Start is called before the first frame update
    void Start()
    {
        radius = startRadius;
        spriteRenderer = GetComponent<SpriteRenderer>();

        meshScript = gameObject.GetComponent<SegmentMeshScript>();
        coreMeshScript = circleCore.GetComponent<SegmentMeshScript>();

    }

    /// <summary>
    /// Only the radius is reset here; meshes are redrawn when the shrink coroutine next runs.
    /// </summary>
    void OnEnable()
    {
        radius = startRadius;
    }

    void OnDisable()
    {
        // The ring mesh is cleared and the core hidden so a re-enabled ring does not show a stale
        // shrink state.
        meshScript.ClearMesh();
        circleCore.SetActive(false);
    }
    
    //changes the sprites colour to a specified colour and alpha
    public void ChangeCircleRendererColour(float red, float green, float blue, float alpha)
    {
        spriteRenderer.color = new Color(red, green, blue, alpha);
    }

    private void SetPositions(float radius)
    {
        //sets where the verticies of the mesh is supposed to be
        meshScript.radius = radius;
        meshScript.ReDrawMesh();

    }

    //not used
    private void onDisable()
    {
        
    }

    //resets the radius of the circle to a no shrink state
    public void ResetCircle()
    {
        radius = startRadius;
    }

    //clears both the meshes for the ring and core of the ball
    public void ClearBothMeshes()
    {
        meshScript.ClearMesh();
        coreMeshScript.ClearMesh();
    }

    //starts the shrink coroutine else restarts it
    public void StartCircleCoroutine()
    {
        
        // Stopping first keeps only one shrink coroutine running, so two loops never write the
        // radius at once.
        StopCircleCoroutine();
        circleShrinkRoutine = StartCoroutine(RunCircle());

    }

    //halts the coroutine if it exists
    public void StopCircleCoroutine()
    {
        // The handle is not cleared after stopping, so a later call may stop a coroutine that has
        // already finished, which Unity tolerates.
        if (circleShrinkRoutine != null)
        {
            StopCoroutine(circleShrinkRoutine);
        }
    }

    public IEnumerator RunCircle()
    {
        //calls OnStartRingShrink actions
        if (OnStartRingShrink != null)
        {
            OnStartRingShrink();
        }

        meshScript.DrawMesh();
        
        //sets the core to on
        circleCore.SetActive(true);

        coreMeshScript.DrawMesh();
        float startTime = Time.time;
        float lerpinTime = 0f;

        // The duration is read once at start; a change to ballSpawnTime during the shrink changes
        // when the loop ends but not the lerp speed.
        float duration = TimeScript.GetInstance().ballSpawnTime;

        //controls the shrinking of the circle
        while (TimeScript.GetInstance().ballSpawnTimeCounter < TimeScript.GetInstance().ballSpawnTime)
        {
            //checks whether the core object is off
            if (circleCore.activeSelf == false)
            {
                //turns it on if it is off and draws back the meshes
                circleCore.SetActive(true);
                coreMeshScript.DrawMesh();
                meshScript.DrawMesh();
            }
            
            //lerps the radius of the ring
            radius = Mathf.Lerp(startRadius, -0.2f, lerpinTime);
            SetPositions(radius);

            coreMeshScript.radius = radius - circleCoreOffset;
            coreMeshScript.ReDrawMesh();

            // Computed after this frame's draw, so the first frame always draws at startRadius.
            lerpinTime = (Time.time - startTime) / duration;
            yield return null;
        }

        //once the counter has reached its max value the circles values are reset
        //and the meshes are hidden
        radius = startRadius;
        meshScript.ClearMesh();

        // The core is redrawn at full size before being hidden so it is ready for the next
        // activation.
        coreMeshScript.radius = radius - circleCoreOffset;
        coreMeshScript.ReDrawMesh();
        circleCore.SetActive(false);

    }

    
    

   


}
