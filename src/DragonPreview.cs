/*
 * DragonPreview keeps a list of named camera presets (PreviewSettings) and a table that maps each
 * QuadType to a quad material. Presets are found by name, taking the first match. ApplySettings
 * with one name snaps the camera's field of view, position and rotation to that preset. The
 * three-argument overload blends two presets by _sizeValue and returns the blended object offset
 * for the caller to use. Start records the camera's initial field of view, which ResetCamera
 * restores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class PreviewSettings
{
    public string Name;
    public float Fov;
    public Vector3 Position;
    /// <summary>
    /// These are Euler angles in degrees, turned into a quaternion by GetRotation.
    /// </summary>
    public Vector3 EulerRotation;
    public float ObjectYRotation;
    public Vector3 ObjectOffset;

    public Quaternion GetRotation()
    {
        return Quaternion.Euler(EulerRotation);
    }
}

public class DragonPreview : ServiceBaseMonoBehaviour, IDragonPreview
{
    public enum QuadType
    {
        OTHER,
        DARGON,
        ARMORED_DRAGON
    }

    /// <summary>
    /// This concrete subclass of the generic pair lets Unity serialize the array of pairs.
    /// </summary>
    [Serializable] public class QuadTypeMaterialPair : Pair<QuadType, Material> { }

    [SerializeField]
    private Transform mModelPivot;
    [SerializeField]
    private Transform mClockPivot;
    [SerializeField]
    private Camera mCamera;
    [SerializeField]
    public GameObject mObject;
    [SerializeField]
    public MeshRenderer mQuad;
    [SerializeField]
    private QuadTypeMaterialPair[] mQuadTypeMaterialPairs;
    [SerializeField, HideInInspector]
    private List<PreviewSettings> mCameraSettings = new List<PreviewSettings>();

    public QuadType CurrentQueadType
    {
        get
        {
            return mCurrentQuadType;
        }
        set
        {
            // The backing field starts at OTHER, the enum's first value, and Awake applies OTHER
            // through SetQuadType directly. Setting OTHER afterwards therefore does nothing.
            if (mCurrentQuadType == value) { return; }
            this.SetQuadType(value);
            mCurrentQuadType = value;
        }
    }

    public Transform ModelPivot
    {
        get
        {
            return mModelPivot;
        }
    }
    public Transform ClockPivot
    {
        get
        {
            return mClockPivot;
        }
    }
    public Camera PreviewCamera
    {
        get
        {
            return mCamera;
        }
    }
    public int CurrentCategory
    {
        get;
        set;
    }
    public int CurrentSettingNumber
    {
        get;
        set;
    }
    public int CurrentSettingsIndex
    {
        get;
        set;
    }

    public IEnumerable<PreviewSettings> Settings
    {
        get
        {
            return mCameraSettings;
        }
    }
    public int Count
    {
        get
        {
            return mCameraSettings.Count;
        }
    }

    private QuadType mCurrentQuadType;
    float mStartFov;

    void Awake()
    {
        this.SetQuadType(QuadType.OTHER);
    }

    public void AddSettings(PreviewSettings _settings)
    {
        mCameraSettings.Add(_settings);
    }

    public void RemoveSettings(int _index)
    {
        mCameraSettings.RemoveAt(_index);
    }

    public PreviewSettings this[string _index]
    {
        get
        {
            // This returns the first preset whose Name matches, or null. With duplicate names, the
            // later presets can't be reached by name.
            return mCameraSettings.FirstOrDefault((PreviewSettings _settings) =>
            {
                return _settings.Name == _index;
            });
        }
    }

    public void ApplySettings(string _index)
    {
        if (string.IsNullOrEmpty(_index)) { return; }

        PreviewSettings settings = this[_index];

        if (settings == null) { return; }

        PreviewCamera.fieldOfView = settings.Fov;

        // The preset values are applied as world-space position and rotation.
        PreviewCamera.transform.position = settings.Position;
        PreviewCamera.transform.rotation = settings.GetRotation();
    }

    public float GetObjectRotation(string _index)
    {
        // Each lookup is a linear search, and this method can search up to twice.
        if (string.IsNullOrEmpty(_index) || this[_index] == null)
        {
            return 0;
        }

        return this[_index].ObjectYRotation;
    }

    public Vector3 GetObjectOffset(string _index)
    {
        if (string.IsNullOrEmpty(_index) || this[_index] == null)
        {
            return Vector3.zero;
        }

        return this[_index].ObjectOffset;
    }

    public void ResetCamera()
    {
        // Only the field of view is restored; position and rotation stay as they are.
        PreviewCamera.fieldOfView = mStartFov;
    }

    public Vector3 ApplySettings(string _startIndex, string _endIndex, float _sizeValue)
    {
        if (string.IsNullOrEmpty(_startIndex) || string.IsNullOrEmpty(_endIndex)) { return Vector3.zero; }

        PreviewSettings startSettings = this[_startIndex];
        PreviewSettings endSettings = this[_endIndex];

        if (startSettings == null || endSettings == null) { return Vector3.zero; }

        // For example, a start Fov of 40, an end Fov of 60 and a _sizeValue of 0.25 give 45. Both
        // Lerp calls clamp _sizeValue to the range 0 to 1. The object Y rotation is not blended.
        PreviewSettings currentSettings = new PreviewSettings()
        {
            Fov = Mathf.Lerp(startSettings.Fov, endSettings.Fov, _sizeValue),
            Position = Vector3.Lerp(startSettings.Position, endSettings.Position, _sizeValue),
            EulerRotation = Vector3.Lerp(startSettings.EulerRotation, endSettings.EulerRotation, _sizeValue)
        };

        PreviewCamera.fieldOfView = currentSettings.Fov;
        PreviewCamera.transform.position = currentSettings.Position;
        PreviewCamera.transform.rotation = currentSettings.GetRotation();

        // The offset is returned but not applied to any object here.
        return Vector3.Lerp(startSettings.ObjectOffset, endSettings.ObjectOffset, _sizeValue);
    }

    private void SetQuadType(QuadType _type)
    {
        var pair = Pair<QuadType, Material>.Find(this.mQuadTypeMaterialPairs, _type);
        // With no matching pair the quad is left unchanged. Otherwise the quad is enabled as its
        // material is swapped.
        if (pair == null) { return; }
        this.mQuad.enabled = true;
        this.mQuad.material = pair.Data;
    }

    void Start()
    {
        mStartFov = PreviewCamera.fieldOfView;
    }

    void Update()
    {

    }

    public void SetGameView(Transform _viewObjectTemplate, bool _useSizeShoft = true, bool _createCopy = false)
    {

    }

    public void RemoveGameView()
    {

    }
}
