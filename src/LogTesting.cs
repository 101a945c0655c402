/*
 * Manual test hook. Ticking sendLog in the inspector makes the next Update send one fixed
 * multi-line message through CustomLogger at info, debug, error and warning levels under the
 * xz_tag tag.
 */
using UnityEngine;

public class LogTesting : MonoBehaviour 
{
    public bool sendLog;
    public string message;
    public string xz_tag;
    public string startUnity;
    public string stopUnity;
    public string startCustom;
    public string stopCustom;
    public float a;
    public Rect b;
    public Vector2 c;
    public Vector3 d;
    public Texture e;
    public Color f;

    void Update() 
	{
		if (sendLog)
        {
            // The flag is reset first, so each tick of the checkbox sends only one set of four
            // records.
            sendLog = false;
            // Overwrites the inspector message with a fixed text that contains line breaks, so how
            // multi-line records are written can be checked.
            message = "asdhkghlkhgkfdghakdfbhaier;ghi;H;KAHVB;BHAH \n sjlfhlghslghlHKLHVLIGHFRLGHRGIHrfgfhbvh;hgteg\n jhsghILHGVBKHSRLGHBWRJGBDJBVGJLARHGLGRH\n khgkdhfskdfkhjtrhjikjdhfklslhgwrhgkihbkfdghisahgikfdhgikhgkldfhgastg\n raiuhgidsauhgghakdlghiaeurhgidfhgdahgaieghidhgihgaihgidg\n rhaiurghislhgidfhgaiuhrtgiuhfhusdgishgifshiihifhjsifhihfig ";
            CustomLogger.LogInfo(message, xz_tag);
            CustomLogger.LogDebug(message, xz_tag);
            CustomLogger.LogError(message, xz_tag);
            CustomLogger.LogWarning(message, xz_tag);
        }
	}
}
