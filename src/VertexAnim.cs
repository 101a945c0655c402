/*
 * Steps through mMeshes once every mInterval seconds, with three frames per mesh. Each frame, it
 * sends blend weights to the material's "_Res" vector.
 */
using Holoville.HOTween;
using UnityEngine;

public class VertexAnim : MonoBehaviour {
    private const int FRAME_PER_MESH = 3;

    public Mesh[] mMeshes;
    public MeshFilter mMeshFilter;
    public bool mUseInterpolation;
    public float mInterval = 1f;

    private int mMeshCount;
    private int mFrameCount;

    private void Awake() {        
        mMeshCount = mMeshes.Length;        
        mFrameCount = mMeshes.Length * FRAME_PER_MESH;
    }

    /// <summary>
    /// The frame is clamped to 0..3. Below 1, x ramps from 0 to 1. Between 1 and 2, x falls from 1
    /// to 0 while y rises from 0 to 1, so 1.2 gives (0.8, 0.2, 0, 0). From 2 up, Lerp clamps its t,
    /// so the result is always (0, 1, 0, 0). Without interpolation, each band gives a fixed step.
    /// </summary>
    public Vector4 GetValue(float _frame) {
        _frame = Mathf.Clamp(_frame, 0, 3f);
        
        if (_frame < 1f) {
            return (mUseInterpolation)
                ? new Vector4(Mathf.Lerp(0f, 1f, _frame), 0f, 0f, 0f)
                : new Vector4(0f, 0, 0f, 0f);
        }

        if (_frame < 2f) {
            return (mUseInterpolation)
                ? new Vector4(Mathf.Lerp(1f, 0f, _frame - 1f), Mathf.Lerp(0f, 1f, _frame - 1f), 0f, 0f)
                : new Vector4(1f, 0, 0f, 0f);
        }

        return (mUseInterpolation)
                ? new Vector4(Mathf.Lerp(1f, 0f, _frame), Mathf.Lerp(0f, 1f, _frame), 0f, 0f)
                : new Vector4(0f, 1f, 0f, 0f);
    }

    public void Update() {        
        float normalizedCycle = (Time.time % mInterval) / mInterval;
        // normalizedCycle stays below 1, which keeps the index at most mMeshCount - 1. For
        // example, four meshes at a cycle of 0.6 give mesh 2.
        int mesh = Mathf.Clamp((int)(normalizedCycle * mMeshCount), 0, mMeshCount);

        // This is the position inside the current mesh's three frames. With four meshes (12
        // frames), a cycle of 0.6 gives 7.2 % 3 = 1.2.
        float frame = (normalizedCycle * mFrameCount) % FRAME_PER_MESH;        
        Vector4 res = GetValue(frame);        

        mMeshFilter.mesh = mMeshes[mesh];
        GetComponent<Renderer>().material.SetVector("_Res", res);
    }
}
