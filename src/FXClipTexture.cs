/*
 * Animates a sprite-sheet texture by stepping its UV rectangle through a rows-by-cols grid of
 * frames.
 */
using UnityEngine;

public class FXClipTexture : MonoBehaviour
{
    public UITexture target;

    public int rows = 5;
    public int cols = 5;
    public float speed = 1.0f;
    public float delay = 0;
    private float time = 0;

    int index;
    float currenSpriteX;
    float currenSpriteY;

    void Update () 
    {
        time += Time.deltaTime * speed;

        // time counts frames at speed frames per second, and the modulo wraps back to frame 0
        // after rows*cols frames.
        index = (int) ( time % (rows * cols) );

        currenSpriteX = (float) ( index % cols ) / cols;
        // Frames run left to right, starting from the top row. With 5x5, index 7 gives x = 2/5 =
        // 0.4 and y = 1 - 0.2*2 = 0.6, which is the second row down.
        currenSpriteY = 1.0f - 1.0f/rows * ( ( index / cols ) + 1);

        target.uvRect = new Rect(currenSpriteX, currenSpriteY, 1.0f / cols, 1.0f / rows);
    }
}
