/*
 * Drives a camera over a flat ground plane by keeping two State values: _nextState, the target
 * that input writes to, and _currentState, what the camera actually shows. Move, Zoom, Rotate,
 * Tilt, MoveTo and the double-tap reset only change _nextState. OnUpdate then eases each field of
 * _currentState toward its target every frame, derives the field of view from the current
 * distance, and places the camera. OnContainerSet must run before any other call, because it
 * builds all three states from the live camera. State is a struct, so each assignment between
 * states copies it.
 */
using System;
using System.Collections.Generic;

using GameInput;

using UnityEngine;
using IEnumerable = System.Collections.IEnumerable;

[CreateMonoObject("CameraMovers", true)]
public class CameraPlaneMover : CameraMover, ICameraPlaneMover
{
    protected const float ERROR = 0.001f;
    protected const float FOCUS_SPEED = 5;

    protected Settings _settings;

    protected float _currentMoveSpeed;
    protected State _currentState;
    protected State _defaultState;
    protected State _nextState;

    public CameraPlaneMover()
    {
        _settings = new Settings();
        MoveZone = new MoveZone();
        MoveZone.ADDITIONAL_RADIUS = 15;
        MoveZone.SetGroundLevel(_settings.GroundLevel);
    }

    public static readonly string TYPE = "plane";

    public override string Type
    {
        get { return _settings.TYPE; }
    }

    public Vector3 LookToPoint
    {
        get { return _currentState.LookToPoint; }
    }

    public float DefaultFov
    {
        get { return _settings.DefaultFov; }
    }

    public MoveZone MoveZone { get; private set; }

    public Vector3 targetLookPoint
    {
        get { return _nextState.LookToPoint; }
    }

    protected Camera _camera
    {
        get { return Use<IGameCamera>().Camera; }
    }

    protected INavigationService NavigationService
    {
        get { return Use<INavigationService>(); }
    }


    public override bool Enable
    {
        get { return enabled; }
        set
        {
            enabled = value;

            Reset();
            // After Reset, the look point is rebuilt from the camera's real position, so
            // re-enabling does not make the camera jump.
            _currentState.LookToPoint = _currentState.Direction * _currentState.Distance + _camera.transform.position;
        }
    }

    protected float MaxDistanceCorrectedByScreenSize
    {
        get
        {
            // InverseLerp clamps to 0..1, so with InchBounds (4, 10) and ZoomBounds (50, 60): a
            // 4-inch or smaller screen gives 50, 7 inches gives 55, and 10 or more gives 60.
            float t = Mathf.InverseLerp(_settings.InchBounds.x, _settings.InchBounds.y, ScreenInch);
            return Mathf.Lerp(_settings.ZoomBounds.x, _settings.ZoomBounds.y, t);
        }
    }

    protected float correctedMaxFov
    {
        get
        {
            // Extends the min-to-max FOV slope past ZoomBounds.x. With the defaults the slope is
            // 25/13 ≈ 1.92 per unit, so a maximum distance of 55 gives about 45 + 1.92*5 ≈ 54.6.
            return _settings.MaxFov + ((_settings.MaxFov - _settings.MinFov)/(_settings.ZoomBounds.x - _settings.MinDistance))*(MaxDistanceCorrectedByScreenSize - _settings.ZoomBounds.x);
        }
    }

    public virtual float ScreenInch
    {
        get { return Mathf.Sqrt(Screen.width*Screen.width + Screen.height*Screen.height)/Screen.dpi; }
    }

    public override void OnContainerSet()
    {
        base.OnContainerSet();
        // The states are structs, so all three start equal but are independent copies; later edits
        // to _nextState leave _defaultState untouched.
        _currentState = _nextState = _defaultState = CreatDefaultState();
        _currentMoveSpeed = _settings.MoveSpeed;
    }

    public void MoveTo(Vector3 _position, float speed)
    {
        _currentMoveSpeed = speed;
        Vector3 pos = _position;
        // Targets are flattened onto the ground plane so the look point always stays at
        // GroundLevel.
        pos.y = _settings.GroundLevel;

        _nextState.LookToPoint = pos;
    }

    public void MoveTo(Vector3 _position)
    {
        MoveTo(_position, FOCUS_SPEED);
    }

    public void Move(InputDetection.Drag value)
    {
        // Both drag endpoints are projected onto the ground. The positions are passed to
        // ViewportPointToRay, so they are read as viewport coordinates.
        var _startPoint = GetGroundCollision(value.Position);
        var _endPoint = GetGroundCollision(value.Position + value.Delta);

        // If either ray misses the ground layer, the whole drag is ignored.
        if (!_startPoint.HasValue || !_endPoint.HasValue)
            return;

        _currentMoveSpeed = _settings.MoveSpeed;
        // Shifting by start minus end keeps the ground point under the finger. For example, start
        // (10,0,0) and end (12,0,0) move the target by (-2,0,0).
        _nextState.LookToPoint = _nextState.LookToPoint + _startPoint.Value - _endPoint.Value;
    }

    public void LocateTo(Vector3 _position)
    {
        Vector3 pos = _position;
        pos.y = _settings.GroundLevel;

        var p = MoveZone.GetMovePointInZone(pos);

        // Setting both states skips the easing, and UpdateTransform then places the camera at
        // once.
        _nextState.LookToPoint = p;
        _currentState.LookToPoint = p;

        UpdateTransform();
    }

    public override void Zoom(float value)
    {
        float delta = ToolHelper.GetDeltaFromInterval(_settings.MinDistance, MaxDistanceCorrectedByScreenSize, value);
        // The delta is subtracted, so a positive value moves the camera closer. The result stays
        // within [MinDistance, MaxDistanceCorrectedByScreenSize].
        float distance = Mathf.Clamp(_nextState.Distance - delta, _settings.MinDistance, MaxDistanceCorrectedByScreenSize);

        _nextState.Distance = distance;
    }

    public override void Rotate(float value)
    {
        // A value of 1 is a half turn about world up, and 0.5 is 90°.
        float rotationAngle = value * 180;
        _nextState.Direction = Quaternion.AngleAxis(rotationAngle, Vector3.up) * _nextState.Direction;
    }

    public override void Tilt(float value)
    {
        float delta = ToolHelper.GetDeltaFromInterval(_settings.MinTiltAngle, _settings.MaxTiltAngle, value);
        float angle = Mathf.Clamp(_nextState.TiltAngle + delta, _settings.MinTiltAngle, _settings.MaxTiltAngle);

        // The tilt axis is horizontal and perpendicular to the horizontal part of the view
        // direction.
        Vector3 _tiltAxis = Vector3.Cross(Vector3.Scale(_nextState.Direction, (Vector3.right + Vector3.forward)), Vector3.up);
        // The direction is rotated by old minus new angle, so going from 40 to 50 rotates by -10°
        // about the axis. Clamping keeps the result within 32.5..80.
        Vector3 _direction = Quaternion.AngleAxis(_nextState.TiltAngle - angle, _tiltAxis) * _nextState.Direction;
        _nextState.TiltAngle = angle;
        _nextState.Direction = _direction;
    }

    public void ResetState()
    {
        // Only _nextState is replaced, so the camera eases back to the default view rather than
        // snapping.
        _nextState = _defaultState;
        Reset();
    }

    protected override void OnReset()
    {
        InputDetection.Reset();
        _nextState.LookToPoint = MoveZone.GetMovePointInZoneWithRollaback(_nextState.LookToPoint);
    }

    protected override bool ProcessInput(IEnumerable<InputEvent> input)
    {
        var detection = InputDetection.Detect(input);

        // Each input filter gates exactly one handler. Disabled gestures are still detected but
        // not applied.
        if (InputFilterContaince(InputFilter.Move))
            Move(detection.DragValue);

        if (InputFilterContaince(InputFilter.Zoom))
            Zoom(detection.ZoomValue);

        if (InputFilterContaince(InputFilter.Rotate))
            Rotate(detection.RotateValue);

        if (InputFilterContaince(InputFilter.Tilt))
            Tilt(detection.TiltValue);

        if (detection.HasDoubleTap)
        {
            InputDetection.Reset();
            _nextState = _defaultState;
            // A double tap restores the default distance and direction but keeps the current look
            // point, pulled back into the move zone.
            _nextState.LookToPoint = MoveZone.GetMovePointInZoneWithRollaback(LookToPoint);
        }

        return true;
    }

    protected override void OnUpdate()
    {
        // Distance must be updated before the FOV, which reads the current distance.
        // UpdateTransform comes last so that it uses every eased value.
        UpdateLookPoint();
        UpdateDistance();
        UpdateFov();
        UpdateDirection();
        HeadTracking();

        UpdateTransform();

        NavigationService.UpdateCurrentIsland();
    }

    private void UpdateLookPoint()
    {
        // Easing is skipped once the target is reached, except while no island is selected.
        if (_currentState.LookToPoint == _nextState.LookToPoint && !NavigationService.IslandNotSelected)
            return;

        _nextState.LookToPoint = MoveZone.GetMovePointInZone(_nextState.LookToPoint);

        // Using deltaTime*speed as the factor gives frame-rate based easing. At 60 fps with a
        // speed of 14, each frame covers about 23% of the remaining gap, and Lerp clamps factors
        // above 1 to a jump.
        Vector3 _currentLookPoint = Vector3.Lerp(_currentState.LookToPoint, _nextState.LookToPoint, Time.deltaTime * _currentMoveSpeed);

        // Snapping at a squared gap of 0.001, about 0.03 units, stops the endless tail of the
        // easing.
        if ((_currentLookPoint - _nextState.LookToPoint).sqrMagnitude <= ERROR)
            _currentLookPoint = _nextState.LookToPoint;

        _currentState.LookToPoint = _currentLookPoint;
    }

    private void UpdateDistance()
    {
        if (Mathf.Abs(_currentState.Distance - _nextState.Distance) <= ERROR)
            return;

        // With ZoomSpeed 8 at 60 fps, each frame covers about 13% of the remaining distance.
        float _currentDistance = Mathf.Lerp(_currentState.Distance, _nextState.Distance, Time.deltaTime * _settings.ZoomSpeed);

        if (Mathf.Abs(_currentDistance - _nextState.Distance) <= ERROR)
            _currentDistance = _nextState.Distance;

        _currentState.Distance = _currentDistance;
    }

    private void UpdateFov()
    {
        float _currentFov = CalcFOV(_currentState.Distance);

        // The camera FOV is written only when it differs by more than ERROR.
        if (Math.Abs(_camera.fieldOfView - _currentFov) > ERROR)
            _camera.fieldOfView = _currentFov;
    }

    private void UpdateDirection()
    {
        if (_currentState.Direction == _nextState.Direction)
            return;

        Vector3 _direction = Vector3.Lerp(_currentState.Direction, _nextState.Direction, Time.deltaTime * _settings.RotationSpeed);

        // Snaps to the target once the squared difference is within ERROR, so the equality check
        // above can end the easing.
        if ((_direction - _nextState.Direction).sqrMagnitude <= ERROR)
            _direction = _nextState.Direction;

        _currentState.Direction = _direction;
    }

    protected void UpdateTransform()
    {
        // The camera sits Distance units behind the look point along Direction.
        _camera.transform.position = _currentState.LookToPoint - _currentState.Direction * _currentState.Distance;
        _camera.transform.LookAt(_currentState.LookToPoint);
    }

    private State CreatDefaultState()
    {
        // The tilt is taken from the camera's local X euler angle and clamped to the tilt limits.
        float __tiltAngle = Mathf.Clamp(_camera.transform.localEulerAngles.x, _settings.MinTiltAngle, _settings.MaxTiltAngle);
        Ray __ray = new Ray(_camera.transform.position, _camera.transform.forward);
        // The look point is placed ZoomBounds.x (50) units along the camera's forward ray,
        // matching the starting Distance.
        Vector3 __p = __ray.GetPoint(_settings.ZoomBounds.x);
        Vector3 dir = Vector3.Normalize(__p - _camera.transform.position);

        State __tmpState = new State
                           {
                               LookToPoint = __p,
                               Direction = dir,
                               Distance = _settings.ZoomBounds.x,
                               TiltAngle = __tiltAngle
                           };

        return __tmpState;
    }

    private Vector3? GetGroundCollision(Vector2 _pos)
    {
        Ray __ray = _camera.ViewportPointToRay(_pos);
        RaycastHit __raycastHit;
        // The raycast has unlimited range and hits only the ground layer.
        bool __hit = Physics.Raycast(__ray, out __raycastHit, float.PositiveInfinity, (int) _settings.GROUND_LAYER);

        if (!__hit)
            return null;

        Vector3 __p = __raycastHit.point;
        // The hit is flattened to GroundLevel so drag deltas stay horizontal.
        __p.y = _settings.GroundLevel;

        return __p;
    }

    protected float CalcFOV(float _distance)
    {
        // Lerp clamps t. With the defaults and a maximum of 55, distance 37 gives 20 and distance
        // 46 gives t = 0.5, which gives 20 + 0.5*(54.6 - 20) ≈ 37.3.
        return Mathf.Lerp(_settings.MinFov, correctedMaxFov, (_distance - _settings.MinDistance)/(MaxDistanceCorrectedByScreenSize - _settings.MinDistance));
    }

    /// <summary>
    /// A value type: assignments such as _nextState = _defaultState copy every field.
    /// </summary>
    protected struct State
    {
        public Vector3 LookToPoint;
        public Vector3 Direction;
        public float Distance;
        public float TiltAngle;
    }

    /// <summary>
    /// Fixed tuning values. Distances and angles are in world units and degrees, and the speeds
    /// scale the per-frame easing factor.
    /// </summary>
    protected class Settings
    {
        public float GroundLevel = 0;

        public float DefaultFov = 45;
        public string TYPE = "plane";

        public LayerMask GROUND_LAYER = (LayerMask) 256;      //LayerMask(8)

        public float MoveSpeed = 14;
        public float RotationSpeed = 10;

        public Vector2 InchBounds = new Vector2(4, 10);
        public Vector2 ZoomBounds = new Vector2(50, 60);
        public float MinDistance = 37;
        public float ZoomSpeed = 8;
        public float MinFov = 20;
        public float MaxFov = 45;
        public float MaxTiltAngle = 80;
        public float MinTiltAngle = 32.5f;
    }
}
