/*
 * Paints one GameObject's renderer with a colour chosen by a palette index, and fades its alpha.
 * Start detects which of SpriteRenderer, LineRenderer, Image, Camera, Text and MeshFilter are
 * present. ChangeColour then colours only the first of them in that order, plus any TrailRenderer,
 * blending toward the modifier colours where asked. AssignColour maps colour 0 to 5 onto
 * ColourPaletteScript's entries, keeps the current alpha and calls ChangeColour. OnEnable runs it
 * and, unless mostlyStaticColours is set, starts a coroutine that repeats it every
 * slowerUpdateDelay seconds. FadeIn and FadeObject drive alpha over time by calling ChangeColour
 * each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColourScript : MonoBehaviour
{
    public bool usesColorModifier;
    /// <summary>
    /// Used as the Lerp amount toward colorModifier. Color.Lerp clamps it to 0 to 1, so 0 keeps the
    /// palette colour and 0.3 moves 30% of the way to the modifier.
    /// </summary>
    public float colorModifierAmount;
    //Adds the capability to store colours that will be used in play
    public static Color colour0, colour1, colour2, colour3, colour4, colour5,backGroundColour;
    public Color colorModifier,colorModifier2;

    public int colour;

    SpriteRenderer spriteRenderer;
    LineRenderer lineRenderer;
    UnityEngine.UI.Image image;
    TrailRenderer trailRenderer;
    Camera mainCamera;
    UnityEngine.UI.Text text;
    MeshRenderer meshRend;
    Mesh mesh;

    /// <summary>
    /// Set in Start. ChangeColour and GetActualColour test them in a fixed order, so an object with
    /// both a sprite and a mesh is treated only as a sprite.
    /// </summary>
    bool hasSprite, hasLine, hasImage, hasTrail, hasCamera, hasText,hasMesh;

    public bool doesntUseColours;

    float colour0Time;
    float colour1Time;
    static float lerpTime;

    public static int n;
    public bool usesBackgroundColours;

    /// <summary>
    /// For a LineRenderer the two line values act as 1 minus the blend toward the modifier colours;
    /// with meshIsLine they are the alpha ramp ends. meshAlpha, meshAlpha2, meshColourBlend1 and
    /// meshColourBlend2 serve even and odd mesh vertices.
    /// </summary>
    public float lineRendererStartAlpha, lineRendererEndAlpha, meshAlpha, meshAlpha2, meshColourBlend1, meshColourBlend2;
    public bool meshIsLine, mostlyStaticColours;
    public bool dontUseDefaultAlpha;

    // The colour last given to ChangeColour, before any modifier blend; fades start from it so the
    // blend is not applied twice.
    Color givenColour;


    public float slowerUpdateDelay;
    /// <summary>
    /// Built once in Start and reused by SlowerUpdate, so each wait does not allocate a new object.
    /// </summary>
    public WaitForSeconds slowerUpdateRoutineDelay;

    // Use this for initialization
    void Start()
    {
        slowerUpdateRoutineDelay = new WaitForSeconds(slowerUpdateDelay);
        if (gameObject.GetComponent<SpriteRenderer>() != null)
        {
            spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
            hasSprite = true;
        }
        if (gameObject.GetComponent<LineRenderer>() != null)
        {
            lineRenderer = gameObject.GetComponent<LineRenderer>();
            hasLine = true;
        }
        if (gameObject.GetComponent<Image>() != null)
        {
            image = gameObject.GetComponent<Image>();
            hasImage = true;
        }
        if (gameObject.GetComponent<TrailRenderer>() != null)
        {
            trailRenderer = gameObject.GetComponent<TrailRenderer>();
            hasTrail = true;
        }
        if (gameObject.GetComponent<Camera>() != null)
        {
            mainCamera = gameObject.GetComponent<Camera>();
            hasCamera = true;
        }
        if (gameObject.GetComponent<Text>() != null)
        {
            text = gameObject.GetComponent<Text>();
            hasText = true;
        }
        if (gameObject.GetComponent<MeshFilter>() != null)
        {
            // MeshFilter.mesh gives this object its own mesh instance, so vertex colour writes do
            // not reach other objects sharing the asset.
            mesh = gameObject.GetComponent<MeshFilter>().mesh;
            if (mesh==null)
            {
                print(transform.name.ToString());
            }
            hasMesh = true;
        }

        if (doesntUseColours)
        {
            ChangeColour(Color.white);
        }
    }

    public void OverrideMesh(Mesh newMesh)
    {
        mesh = newMesh;
    }

    void OnEnable()
    {
        // Unity calls OnEnable before Start on the first enable, so the has flags are still false
        // and this call only records givenColour. Later enables repaint at once.
        AssignColour();
        if (!mostlyStaticColours)
        {
            if (doesntUseColours)
            {
                ChangeColour(Color.white);
            }
            else
            {
                StartCoroutine(SlowerUpdate());
            }
        }
        
    }

    /// <summary>
    /// The loop stops once the object is inactive, and OnEnable starts a fresh one on the next
    /// enable. Before Start runs the cached delay is null, and yielding null waits one frame.
    /// </summary>
    IEnumerator SlowerUpdate()
    {
        while (gameObject.activeSelf)
        {
            AssignColour();
            yield return slowerUpdateRoutineDelay;
        }
    }

    public void UpdateColoursForMostlyStatics()
    {
        AssignColour();
    }

    public void SetColourInt(int whichColour)
    {
        colour = whichColour;
        AssignColour();
    }

    //Applies the palette colour for the current colour index
    //Essentially is called when the object is made active
    public void AssignColour()
    {
        
        
        if (!usesBackgroundColours)
        {
            // The current alpha is read back and put on the palette colour, so a fade in progress
            // survives a refresh. For example, a sprite at alpha 0.4 set to colour 2 keeps alpha
            // 0.4.
            Color col = GetActualColour();
            float a = col.a;
            
            // An index outside 0 to 5 matches no case, so col stays the colour read back from the
            // renderer.
            switch (colour)
            {
            case 0:
                    col = ColourPaletteScript.GetInstance().colour0;
                break;
            case 1:
                    col = ColourPaletteScript.GetInstance().colour1;
                break;
            case 2:
                    col = ColourPaletteScript.GetInstance().colour2;
                break;
            case 3:
                    col = ColourPaletteScript.GetInstance().colour3;
                break;
            case 4:
                    col = ColourPaletteScript.GetInstance().colour4;
                break;
            case 5:
                    col = ColourPaletteScript.GetInstance().colour5;
                break;
                    
            }

            col.a = a;
            ChangeColour(col);
        }
        else
        {
            // The background colour keeps its own alpha rather than the renderer's current one.
            Color col = backGroundColour;
            ChangeColour(col);
        }
        
    }

    public int GetColour()
    {
        return colour;
    }

    public void ChangeColour(Color col)
    {
        // Stored before any blend, so fades rebuild each frame's colour from it.
        givenColour = col;
        if (hasSprite)
        {
            Color finalCol = col;
            if (usesColorModifier)
            {
                finalCol = Color.Lerp(col, colorModifier, colorModifierAmount);
            }
            
            spriteRenderer.color = finalCol;
        }
        else if (hasLine)
        {
            // SetColors gets col moved toward colorModifier by 1 minus lineRendererStartAlpha as
            // its first colour, and col moved toward colorModifier2 by 1 minus
            // lineRendererEndAlpha as its second. A value of 0.75 gives a 25% blend.
            Color endColor = Color.Lerp(col, colorModifier, 1-lineRendererStartAlpha);
            Color startColor = Color.Lerp(col, colorModifier2, 1-lineRendererEndAlpha);
            lineRenderer.SetColors(endColor, startColor);
        }
        else if (hasImage)
        {
            Color finalCol = col;
            if (usesColorModifier)
            {
                finalCol = Color.Lerp(col, colorModifier, colorModifierAmount);
            }
            
            image.color = finalCol;
        }
        else if (hasCamera)
        {
            mainCamera.backgroundColor = col;
        }
        else if (hasText)
        {
            Color finalCol = col;
            if (usesColorModifier)
            {
                finalCol = Color.Lerp(col, colorModifier, colorModifierAmount);
            }
            text.color = finalCol;
        }
        else if (hasMesh)
        {
            // mesh.colors returns a copy, so edits take effect only when the array is assigned
            // back below. A mesh with no colour array has length 0, so no vertex is recoloured.
            Color[] meshColours = mesh.colors;
            int meshColoursLength = meshColours.Length;
            Color finalCol = col;
            for (int i=0;i<meshColoursLength;i++)
            {
                if (!meshIsLine)
                {
                    // Even vertices use colorModifier, meshColourBlend1 and meshAlpha; odd
                    // vertices use colorModifier2, meshColourBlend2 and meshAlpha2. With
                    // dontUseDefaultAlpha set, col's own alpha is kept instead.
                    if (i%2==0)
                    {
                        if (usesColorModifier)
                        {
                             finalCol = Color.Lerp(col, colorModifier, meshColourBlend1);
                        }
                        
                        if (!dontUseDefaultAlpha)
                        {
                            finalCol.a = meshAlpha;
                        }
                        
                        meshColours[i] = finalCol;
                    }
                    else
                    {
                        if (usesColorModifier)
                        {
                            finalCol = Color.Lerp(col, colorModifier2,meshColourBlend2);
                        }
                        
                        if (!dontUseDefaultAlpha)
                        {
                            finalCol.a = meshAlpha2;
                        }
                        
                        meshColours[i] = finalCol;
                    }
                }
                
                if (meshIsLine)
                {
                    if (usesColorModifier)
                    {
                        finalCol = Color.Lerp(col, colorModifier, colorModifierAmount);
                    }

                    // Alpha steps linearly from lineRendererStartAlpha. With start 1, end 0 and 4
                    // colours the step is -0.25, giving 1, 0.75, 0.5 and 0.25.
                    float interval = (lineRendererEndAlpha - lineRendererStartAlpha) / meshColoursLength;
                    finalCol.a = lineRendererStartAlpha + (i*interval);
                    meshColours[i] = finalCol;
                }
                
            }
            mesh.colors = meshColours;
        }

        // The trail is coloured alongside whichever target was chosen above, through the
        // material's _Color property and with no modifier blend.
        if (hasTrail)
        {
            trailRenderer.material.SetColor("_Color", col);
        }
        
    }

    /// <summary>
    /// Follows ChangeColour's order but has no LineRenderer case, so a line object reports white. A
    /// mesh reports its first vertex colour, or black when it has none.
    /// </summary>
    public Color GetActualColour()
    {
        if (hasSprite)
        {
            return spriteRenderer.color;
        }
        else if (hasImage)
        {
            return image.color;
        }
        else if (hasCamera)
        {
            return mainCamera.backgroundColor;
        }
        else if (hasText)
        {
            return text.color;
        }
        else if (hasMesh)
        {
            if (mesh.colors.Length>0)
            {
                return mesh.colors[0];
            }
            else
            {
                return Color.black;
            }
            
        }
        else
        {
            return Color.white;
        }
    }

    /// <summary>
    /// Runs one alpha flip through FadeObject and waits the same duration. It then deactivates the
    /// object, which also stops its coroutines.
    /// </summary>
    public IEnumerator FadeOut(float duration)
    {
        StartCoroutine(FadeObject(duration, 1));
        yield return new WaitForSeconds(duration);
        gameObject.SetActive(false);

    }

    public void FadeOutKeepActive(float duration)
    {
        StartCoroutine(FadeObject(duration, 1));
    }

    public IEnumerator FadeIn(float duration, float endAlpha)
    {
        float alpha = 0;

        float lerpinTime = 0f;
        float startTime = Time.time;
        float t = 0f;

        float initialAlpha = GetActualColour().a;
        initialAlpha = 0;

        float finalAlpha = endAlpha;



        Color baseColour = givenColour;
        
        
        while (lerpinTime < 1)   //run until we reach the end of the lerp
        {
            // Rebuilt from givenColour every frame, so a palette change made by AssignColour
            // mid-fade is kept while the alpha is overwritten.
            baseColour = givenColour;
            // For alphas between 0 and 1, LerpAngle gives the same result as Lerp, because the gap
            // is far under 180.
            alpha = Mathf.LerpAngle(initialAlpha, finalAlpha, lerpinTime);
            baseColour.a = alpha;
            ChangeColour(baseColour);
            // t is elapsed time divided by duration, and SmoothStep clamps it and eases it. The
            // loop ends once that eased value reaches 1, and the lines after it set endAlpha
            // exactly.
            lerpinTime = Mathf.SmoothStep(0f, 1f, t);
            t = (Time.time - startTime) / duration;

            yield return null;
        }
        
        alpha = finalAlpha;
        baseColour.a = alpha;
        ChangeColour(baseColour);

    }

    /// <summary>
    /// Flips alpha between 0 and 1 howManyTimes times, with each flip taking duration seconds. For
    /// example, starting from alpha 1 with a count of 2, it fades out and then back in. A start
    /// alpha that is neither exactly 0 nor exactly 1 fades to 0 first.
    /// </summary>
    public IEnumerator FadeObject(float duration, int howManyTimes)
    {

        int n = 0;

        float initialAlpha = GetActualColour().a;

        while (n < howManyTimes)
        {
            float lerpinTime = 0f;
            float startTime = Time.time;
            float t = 0f;

            float finalAlpha = 0;

            if (initialAlpha == 1)
            {
                finalAlpha = 0;
            }
            if (initialAlpha == 0)
            {
                finalAlpha = 1;
            }

            Color baseColour = givenColour;

            while (lerpinTime < 1)   //run until we reach the end of the lerp
            {
                baseColour = givenColour;

                float alpha = Mathf.LerpAngle(initialAlpha, finalAlpha, lerpinTime);
                baseColour.a = alpha;
                ChangeColour(baseColour);
                lerpinTime = Mathf.SmoothStep(0f, 1f, t);
                t = (Time.time - startTime) / duration;

                yield return null;
            }

            baseColour.a = finalAlpha;
            ChangeColour(baseColour);
            initialAlpha = finalAlpha;
            n++;

            yield return null;
        }


    }
}
