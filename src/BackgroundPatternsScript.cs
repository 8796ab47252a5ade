using UnityEngine;

public class BackgroundPatternsScript : MonoBehaviour {
    //Define all the terms each pattern can have
    public int number;
    public float baseRadius;
    public float startZ;
    public float endZ;
    public float twist;
    public float rotationCorrection;
    public int vertexSmooth;
    public int numberOfLines;
    public int whichLinesToReverse;
    public int whichLinesToDeactivate;
    public float zOffset;

    //Line colours
    public float startAlpha;
    public float endAlpha;

    public float startWidth;
    public float endWidth;

    //Level twist
    public float levelTwistIncreaseScale = 1;

    //Name the pattern
    public string patternName;

    //method to define the pattern.
    public string method;



    //quality of life function to get how many steps there are.
    public int GetVertices() {
        // Points per whole unit of depth; e.g. vertexSmooth 10 over z 0 to 3.5 gives 10 * 3 = 30.
        // A span under 1 gives zero vertices and nothing is drawn.
        return vertexSmooth * Mathf.FloorToInt(endZ - startZ);
    }

    //function to get our polar coordinates
     public float [] GetPolarCoordinates(int n) {
        float [] polarCoord = new float [3];   

        // An unknown method string returns three zeros, putting every point at the origin.
        switch (method) {
            case "SpiralPattern":
                polarCoord = SpiralPattern(n);
                break;

            case "WavePattern":
                polarCoord = WavePattern(n);
                break;

            case "StepPattern":
                polarCoord = StepPattern(n);
                break;
            case "TanPattern":
                polarCoord = TanPattern(n);
                break;

        }
        return polarCoord;
    }

    private float [] SpiralPattern(int n) {
        //make an array of three floats - for the baseRadius, and polar coords
        float [] polarCoordinates = new float[3];

        //Calculate the z position of this index, to get our theta
        //the z being looped through.
        float z = startZ + n * (endZ - startZ) / GetVertices();
        //Calculate the angle between the current line and the centre, in polars, including twist of centre.
        // level twist is used to allow the spiral to have a varying base twist, affected by level.
        float theta = twist * (TimeScript.GetInstance().difficultyLevel * levelTwistIncreaseScale + 1) * z;

        //return the values to the setPosition function to be returned over and over.
        polarCoordinates[1] = theta;
        polarCoordinates[2] = z;
        polarCoordinates[0] = baseRadius;
        
        //return the values to the setPosition function to be returned over and over.
        return polarCoordinates;
    }

    private float [] WavePattern(int n) {
        //make an array of three floats - for the baseRadius, and polar coords
        float[] polarCoordinates = new float[3];
        //the z being looped through.
        float z = startZ + n * (endZ - startZ) / GetVertices();
        //Calculate the angle between the current line and the centre, in polars, including twist of centre.
        float theta = (Mathf.Sin(z * 400) * (TimeScript.GetInstance().difficultyLevel * levelTwistIncreaseScale + 1) * twist);

        //return the values to the setPosition function to be returned over and over.
        polarCoordinates[1] = theta;
        polarCoordinates[2] = z;
        polarCoordinates[0] = baseRadius;
        
        //return the values to the setPosition function to be returned over and over.
        return polarCoordinates;
    }

    private float [] StepPattern(int n) {
        //make an array of three floats - for the baseRadius, and polar coords
        float[] polarCoordinates = new float[3];

        // Even and odd indices pair up: an odd point reuses the previous z and moves only in
        // angle, giving a step shape.
        if (n % 2 == 0) {
            //Calculate the angle between the current line and the centre, in polars, including twist of centre.
            //Use the step function to only include an offset every second step
            polarCoordinates[1] = twist * (TimeScript.GetInstance().difficultyLevel * levelTwistIncreaseScale + 1) * (n - 1);
            //the z being looped through.
            polarCoordinates[2] = startZ + n * (endZ - startZ) / GetVertices();
            polarCoordinates[0] = baseRadius;
        } else {
            //Factor in offset, but not a new z positioning; this step function should have two points with the same z 
            polarCoordinates[1] = twist * (TimeScript.GetInstance().difficultyLevel * levelTwistIncreaseScale + 1) * n;
            polarCoordinates[2] = startZ + (n - 1) * (endZ - startZ) / GetVertices();
            polarCoordinates[0] = baseRadius;
        }
        //return the values to the setPosition function to be returned over and over.
        return polarCoordinates;
    }

    //function to get our polar coordinates
    private float [] TanPattern(int n) {
        //make an array of three floats - for the baseRadius, and polar coords
        float[] polarCoordinates = new float[3];
        //the z being looped through.
        float z = startZ + n * (endZ - startZ) / GetVertices();
        //Calculate the angle between the current line and the centre, in polars, including twist of centre.
        float theta = (Mathf.Tan(z * 400) * 5 * (TimeScript.GetInstance().difficultyLevel + 1) * twist);

        //return the values to the setPosition function to be returned over and over.
        polarCoordinates[1] = theta;
        polarCoordinates[2] = z;
        polarCoordinates[0] = baseRadius;
        
        //return the values to the setPosition function to be returned over and over.
        return polarCoordinates;
    }


}
