/*
 * Drives a creature that wanders between zones. A rally point marks the target, and Update steers
 * and moves toward it each frame. Each animation-done event first plays any queued joy or random
 * idle clip, otherwise picks the next zone (NextZone or a weighted transition), updates state and
 * animation, and places a new target. Grow scales size, shader input, frame rate and speed from
 * per-animation tables that depend on the current animation type. Alpha fades run through a timer,
 * and Evolve swaps textures through asynchronous loads.
 */
using System;
using System.Collections.Generic;
using Tools;
using UnityEngine;

public class Creature : MonoBehaviour
{
	/// <summary>
	/// SetAnimation maps each state to the AnimationType of the same name; IDLE also stops Update
	/// from moving the creature.
	/// </summary>
	public enum MoveState : int
	{
		WALK	= 0x00000000,
		FLY		= 0x00000001,
		SWIM	= 0x00000002,
		IDLE	= 0x00000003
	}
	
	/// <summary>
	/// Cap on the vertical part of the per-frame heading in Update; a y of -0.7 becomes -0.4.
	/// </summary>
	public const float MAX_Y = 0.4f;

	[Serializable]
	public class StateTime
	{
		public MoveState mState;
		public float mTime;
	}
	
	private Transform mCurParent;
	
	private CreatureOptions mOptions;
	
	public List<StateTime> mTimers = new List<StateTime>
	{
		new StateTime{mState = MoveState.WALK, mTime = 30},
		new StateTime{mState = MoveState.FLY, mTime = 30},
	};
	
	public MoveState			mCurState;
	/// <summary>
	/// IsZoneValid rejects any zone involving FLY once Grow is above this value.
	/// </summary>
	public float	mFlyFrom	= 0.5f;
	public float	mSpeed		= 5;

	private float	mIdleEndTime;
	public float	mDefaultSpeed;
	public float	mRotationSpeed = 2f;

	/// <summary>
	/// One grow step, applying when grow is at most mMaxGrow; lookups take the first matching step
	/// in list order, so order decides ties.
	/// </summary>
	[Serializable]
	public class GrowToFrameRate
	{
		public float mMaxGrow;
		public float mSpeed;
		public int mFrameRate;
	}

	[Serializable]
	public class Pair
	{
		public AnimationType mAnimType;
		public List<GrowToFrameRate> mConfig = new List<GrowToFrameRate>();
		public GrowToFrameRate this[int _index]
		{
			get { return mConfig[_index]; }
			set { mConfig[_index] = value; }
		}
	}

	/// <summary>
	/// Uses the cached mAnimation field, not the lazy property, so it reads 0 until that cache is
	/// filled; in Grow this fallback leaves the frame rate unchanged.
	/// </summary>
	public int DefaultFrameRate
	{
		get { return mAnimation ? (int)mAnimation.mFrameRate : 0; }
		set
		{
			if(mAnimation != null)
				mAnimation.mFrameRate = value;
		}
	}

	[SerializeField]
	private int mDefaultFrameRate;
	public Vector3					mMoveTo;
	
	private CreatureAnimation		mAnimation;

	[SerializeField]
	private List<Pair> mGrowToFrameRate;

	/// <summary>
	/// Lazily takes the first CreatureAnimation in this object or its children, including inactive
	/// ones; indexing [0] throws when none exists rather than returning null.
	/// </summary>
	private CreatureAnimation CreatureAnimation
	{
		get
		{
			if(mAnimation == null)
				mAnimation = gameObject.GetComponentsInChildren<CreatureAnimation>(true)[0];
			return mAnimation;
		}
	}

	/// <summary>
	/// IsZoneValid requires both a zone's Type and its ShouldHaveState to be in this list.
	/// </summary>
	[SerializeField]
	public List<MoveState> mValidStates = new List<MoveState>();

	/// <summary>
	/// State that Stop switches to when the creature is idle.
	/// </summary>
	[SerializeField]
	private MoveState mIdleState;
	
	[SerializeField]
	private float mIdleAnimationProbability;
	
	[SerializeField]
	private float mUpdateDistance = 1;
	
	[SerializeField]
	private Zone mZone;
	
	[SerializeField]
	private RallyPoint mRallyPoint;
	
	[SerializeField]
	private Renderer mRenderer;
	
	/// <summary>
	/// Last type played by SetAnimation, null before the first call; it also selects the grow table
	/// and whether Update keeps vertical motion.
	/// </summary>
	private AnimationType? mCurAnimationType;
	
	/// <summary>
	/// When set, the next lazy rally point creation skips resetting the animation; the flag clears
	/// after that creation.
	/// </summary>
	private bool mShouldSaveAnimation;
	
	private Shader mNormalShader;

	public Renderer Renderer
	{
		get
		{
			if(mRenderer == null)
				mRenderer = gameObject.GetComponentsInChildren<Renderer>(true)[0];
			return mRenderer;
		}
	}
	
	private float mAlpha = 1.0f;
	
	/// <summary>
	/// False while a random idle clip plays, so RandomIdle cannot queue another.
	/// </summary>
	private bool mRandomIdleAnimationDone = true;
	
	private bool mShouldPlayJoy;
	
	private bool mShouldPlayRandomIdle;
	
	private float mGrow;
	
	private bool mEvolved;
	
	/// <summary>
	/// Last _Z value, which Alpha writes again after each change.
	/// </summary>
	private float mShaderOffset;

	/// <summary>
	/// Grow 1 gives scale x and grow 0 gives scale y.
	/// </summary>
	[SerializeField]
	private Vector2 mGrowScale = Vector2.one;
	
	/// <summary>
	/// Outside play mode, or without an animation, reads return 0 and writes do nothing.
	/// </summary>
	public float Grow
	{
		get
		{
			if(CreatureAnimation == null || !Application.isPlaying)
				return 0;
			return mGrow;
		}
		set
		{
			if(CreatureAnimation == null || !Application.isPlaying)
				return;
			foreach (var mat in Renderer.materials)
			{
				if(mat.HasProperty("_Grow"))
					mat.SetFloat("_Grow", value);
			}
			mGrow = value;
			// Blend is 0 when grow is above half and 1 otherwise; 0.6 gives 0 and 0.5 gives 1.
			Blend = value > 0.5f ? 0 : 1;
			// With a range of (1, 2), a grow of 0.25 gives Lerp(1, 2, 0.75) = 1.75.
			transform.localScale = Vector3.one * Mathf.Lerp(mGrowScale.x, mGrowScale.y, 1 - value);
			// Frame rate and speed come from the table of the current animation type, so they
			// depend on SetAnimation having run.
			CreatureAnimation.mFrameRate = GetFrameRate(value);
			mSpeed = GetSpeed(value);
			// The radius follows the new speed; the getter runs only when mRallyPoint exists, so
			// this never creates one.
			if(mRallyPoint != null)
				RallyPoint.SetRadius(mSpeed);
		}
	}

	public bool Evolved
	{
		get { return mEvolved; }
	}

	/// <summary>
	/// Runs at most once; a second call logs an error and changes nothing.
	/// </summary>
	public void Evolve()
	{
		if (mEvolved)
		{
			DebugLogs.D.LogError("Common", "Dragon can not evolve so");
			return;
		}
		mEvolved = true;
		Evolution.Run(this);
	}

	/// <summary>
	/// One instance per run; its counter tracks outstanding material loads so the array is assigned
	/// to the renderer after the last one.
	/// </summary>
	private class Evolution
	{
		private int mCounter;

		private Evolution() 
		{}

		public static void Run(Creature _creature)
		{
			new Evolution().Evolve(_creature);
		}

		private void Evolve(Creature _creature)
		{
			// The crown loads asynchronously and is instantiated under EffectPoint only if the
			// load returns an object.
			var effectPoint = _creature.transform.FindChild("EffectPoint");
			if (effectPoint != null)
				ResourceStorage.Instance.Get<GameObject>("DragonCrown", effectPoint, o =>
					{
						if (o == null)
							return;
						Instantiator.Instance.InstantiateAtParent(effectPoint, o);
					});
			else
				DebugLogs.D.LogWarning("Common", String.Format("Perfab '{0}' has not EffectPoint", _creature.name));
			var materials = _creature.Renderer.materials;
			// The counter drops once per material, either at once when it lacks _MainTex1 or in
			// its load callback; whichever step reaches zero assigns the array.
			mCounter = materials.Length;
			for (int i = 0; i < materials.Length; i++)
			{
				var mat = materials[i];

				var hasProperty = mat.HasProperty("_MainTex1");
				if (!hasProperty)
				{
					 if (--mCounter == 0)
						_creature.Renderer.materials = materials;
					continue;
				}

				var tex = mat.GetTexture("_MainTex1");
				// Current texture name plus a 1-based slot suffix; "skin" in slot 0 becomes
				// "skin_ID1".
				var texName = String.Format("{0}_ID{1}", tex.name, i + 1);
				ResourceStorage.Instance.Get<Texture>(
					texName, 
					_creature,
					_texture =>
					{
						if (_texture != null)
							mat.SetTexture("_MainTex1", _texture);
						// The _creature check skips the assignment when the creature is destroyed
						// before the last load returns.
						if (--mCounter == 0 && _creature)
							_creature.Renderer.materials = materials;
					});
			}
		}
	}
	
	/// <summary>
	/// In play mode this writes instanced materials; in edit mode it writes shared materials, which
	/// affects every renderer that uses them.
	/// </summary>
	public float Blend
	{
		set
		{
			if (Application.isPlaying)
			{
				foreach (var mat in Renderer.materials)
				{
					mat.SetFloat("_Blend", value);
				}
			}
			else
			{
				foreach (var mat in Renderer.sharedMaterials)
				{
					mat.SetFloat("_Blend", value);
				}
			}
		}
	}
	
	/// <summary>
	/// Created at the current position on first use, after resetting the animation to mCurState
	/// unless ShouldSaveAnimation(true) asked to keep it.
	/// </summary>
	private RallyPoint RallyPoint
	{
		get
		{
			if(mRallyPoint == null)
			{
				if(!mShouldSaveAnimation)
				{
					SetAnimation(mCurState);
				}
				mRallyPoint = global::RallyPoint.Create(transform, transform.position, mUpdateDistance);
				mShouldSaveAnimation = false;
			}
			return mRallyPoint;
		}
	}
	
	public Zone Zone
	{
		get { return mZone; }
		// SetZone ignores invalid zones, so the state is then read from the old zone; it throws if
		// mZone is still null.
		set
		{
			SetZone(value);
			mCurState = mZone.Type;
			SetAnimation(mCurState);
		}
	}
	
	public float Alpha
	{
		get { return mAlpha; }
		// Clamped to 0..1 and ignored when unchanged. Leaving 1 stops particle emission, and
		// returning to 1 restores the shader saved in Start and resumes emission.
		set
		{
			if(mAlpha == value)
				return;
			if(mAlpha == 1 && Renderer.GetComponent<ParticleSystem>() != null)
				Renderer.GetComponent<ParticleSystem>().enableEmission = false;
			
			mAlpha = Mathf.Clamp01(value);
			if(mAlpha == 1)
			{
				Renderer.material.shader = mNormalShader;
				if(Renderer.GetComponent<ParticleSystem>() != null)
					Renderer.GetComponent<ParticleSystem>().enableEmission = true;
			}
			else
				Renderer.material.SetFloat("_Alpha", mAlpha);

			// _Z is written again so the parent offset survives a shader change.
			if(Renderer.material.HasProperty("_Z"))
				Renderer.material.SetFloat("_Z", mShaderOffset);
		}
	}

	private void Awake()
	{
		mCurState = MoveState.WALK;
	}
	
	private void Start()
	{
		mNormalShader = Renderer.material.shader;
		if(CreatureAnimation != null)
			CreatureAnimation.mAnimationDone += OnAnimationDone;
		if(mZone != null)
		{
			mCurState = mZone.Type;
			SetAnimation(mCurState);
		}
	}
	
	private void Update()
	{
		// Movement needs a rally point, a zone and a non-idle state.
		if(mRallyPoint == null || mCurState == MoveState.IDLE || Zone == null)
			return;
		
		mRallyPoint.LookAt();
		mRallyPoint.Inverce();
		
		var from = transform.forward;
		var to = mRallyPoint.transform.forward;
		
		// The lerp factor rises for wide turns through CalculateRotationSpeed.
		var newVal = Vector3.Lerp(from, to, CalculateRotationSpeed(from, to) * Time.deltaTime);
		// Except while walking, the vertical part is zeroed; flying gets height from the separate
		// climb below.
		newVal = Vector3.Scale(newVal, mCurAnimationType == AnimationType.WALK ? Vector3.one : (Vector3.right + Vector3.forward));
		
		// Keeps the sign but caps the size: -0.7 becomes -0.4, and 0.3 stays.
		newVal.y = Mathf.Clamp(Mathf.Abs(newVal.y), 0, MAX_Y) * (newVal.y < 0 ? -1 : 1);

		transform.Translate(newVal * mSpeed * Time.deltaTime);
		if(mCurAnimationType == AnimationType.FLY)
		{
			transform.forward = Vector3.Scale(newVal, Vector3.forward + Vector3.right);
			// Climbs a frame-time fraction of the height gap to the rally point, scaled by speed.
			transform.Translate(Mathf.Lerp(0,  mRallyPoint.Position.y - transform.position.y, Time.deltaTime) * mSpeed * Vector3.up);
		}
		else
		{
			transform.forward = newVal;
		}

		// Once the creature has lost the parent recorded by SetParentShaderOffset, this resets _Z
		// to 0 and clears mCurParent.
		if (transform.parent == null && mCurParent != null)
			SetParentShaderOffset(transform.parent, 0.0f);
	}
	
	/// <summary>
	/// Destroys the instanced materials and the rally point object this creature owns.
	/// </summary>
	private void OnDestroy()
	{
		var renderer = Renderer;
		if(renderer != null)
			renderer.materials.ForEach(Destroy);
		
		if(mRallyPoint != null)
			Destroy(mRallyPoint.gameObject);
		mRallyPoint = null;
	}

	public void SetParentShaderOffset(Transform _parent, float _height)
	{
		mCurParent = _parent;

		if (Renderer == null)
		{
			DebugLogs.D.LogWarning("Common", "Try to set offset before Renderer inited");
			return;
		}

		mShaderOffset = _height;
		foreach (var mat in Renderer.materials)
		{
			if(mat.HasProperty("_Z"))
				mat.SetFloat("_Z", _height);
		}
	}

	public void MoveTo(Vector3 _position)
	{
		// Creates the rally point on first use.
		RallyPoint.Position = _position;
	}
	
	public void RemoveZone()
	{
		mZone = null;
		Stop();
	}
	
	/// <summary>
	/// Removing the rally point halts Update movement; an idle creature then switches to
	/// mIdleState.
	/// </summary>
	public void Stop()
	{
		if(mRallyPoint != null)
		{
			Destroy(mRallyPoint.gameObject);
			mRallyPoint = null;
		}
		if(mCurState == MoveState.IDLE)
		{
			UpdateState(mIdleState);
		}
	}

	private MoveState ParseMoveState(string _moveState)
	{
		return (MoveState)Enum.Parse(typeof (MoveState), _moveState);
	}
	
	private void SetZone(Zone _zone)
	{
		if (!IsZoneValid(_zone))
			return;

		mZone = _zone;
	}

	/// <summary>
	/// A zone with type WALK and ShouldHaveState FLY fails when mFlyFrom is 0.5 and Grow is 0.6.
	/// </summary>
	public bool IsZoneValid(Zone _zone)
	{
		if (_zone == null)
		{
			DebugLogs.D.LogError("Common", String.Format("Zone is null on " + (gameObject == null ? "unknown dragon" : gameObject.name)));
			return false;
		}

		if (!mValidStates.Contains(_zone.Type) || !mValidStates.Contains(_zone.ShouldHaveState))
			return false;

		if (_zone.Type == MoveState.FLY && this.Grow > mFlyFrom)
			return false;
		if (_zone.ShouldHaveState == MoveState.FLY && this.Grow > mFlyFrom)
			return false;

		return true;
	}

	/// <summary>
	/// FLY wins when it is either the next or the current state, so leaving flight keeps the fly
	/// animation for this step. The state is stored afterwards.
	/// </summary>
	private void UpdateState(MoveState _nextState)
	{
		if (_nextState == MoveState.FLY || mCurState == MoveState.FLY)
		{
			this.SetAnimation(MoveState.FLY);
		}
		else if (_nextState == MoveState.SWIM && mCurState != MoveState.FLY)
		{
			this.SetAnimation(MoveState.SWIM);
		}
		else if (_nextState == MoveState.WALK && mCurState != MoveState.FLY)
		{
			this.SetAnimation(MoveState.WALK);
		}
		else if (_nextState == MoveState.IDLE)
		{
			this.SetAnimation(MoveState.IDLE);
		}
		
		mCurState = _nextState;
	}

	public void ShouldSaveAnimation(bool _save)
	{
		mShouldSaveAnimation = _save;
	}
	
	public void SetAnimation(MoveState _moveState, bool _useRandom = true)
	{
		AnimationType? newAnimType = null;
		if(_moveState == MoveState.FLY)
		{
			newAnimType = AnimationType.FLY;
		}
		else if(_moveState == MoveState.SWIM)
		{
			newAnimType = AnimationType.SWIM;
		} 
		else if(_moveState == MoveState.WALK)
		{
			newAnimType = AnimationType.WALK;
		}
		else if(_moveState == MoveState.IDLE)
		{
			newAnimType = AnimationType.IDLE;
		}
		
		// Plays only when the type differs from the last one played, so repeated calls don't
		// restart the clip.
		if((newAnimType != null && mCurAnimationType == newAnimType) || newAnimType == null)
			return;
		
		CreatureAnimation.PlayAnimation(newAnimType.Value, _useRandom);
		
		mCurAnimationType = newAnimType.Value;
	}

	public Zone NextZone { get; set; }
	
	/// <summary>
	/// A queued joy or random idle clip plays first and returns early; its one-shot handler then
	/// resumes the current type.
	/// </summary>
	private void OnAnimationDone()
	{
		if(mShouldPlayJoy)
		{
			mShouldPlayJoy = false;
			if(CreatureAnimation.HasAnimation(AnimationType.JOY))
			{
				CreatureAnimation.mAnimationDone += JoyAnimationDoneHandler;
				CreatureAnimation.PlayAnimation(AnimationType.JOY);
				return;
			}
		}
		if(mShouldPlayRandomIdle)
		{
			mShouldPlayRandomIdle = false;
			mRandomIdleAnimationDone = false;
			var animations = CreatureAnimation.mAnimations.FindAll(_item => _item.mType == AnimationType.IDLE);
			if(animations.Count != 0)
			{
				// The int overload excludes the upper bound, so any index from 0 to Count - 1 can
				// be chosen; with one idle animation this always gives 0.
				var id = UnityEngine.Random.Range(0, animations.Count);
				
				CreatureAnimation.mAnimationDone += RandomAnimationDoneHandler;
				CreatureAnimation.PlayAnimation(animations[id]);
				return;
			}

			DebugLogs.D.LogError("Common", "Animation not found");
		}

		if (NextZone == null)
		{
			// Reading RallyPoint here creates it if it is missing.
			if (!RallyPoint.IsNear || Zone == null)
				return;
		}
		
		// NextZone takes priority over weighted selection and is not cleared here, so later passes
		// reuse it until something resets it.
		if(NextZone == null)
		{
			UpdateZone();
		}
		else
		{
			SetZone(NextZone);
		}
		
		UpdateState(Zone.Type);
		// An idle creature targets its own position; others get a random point in the zone,
		// preferably ahead.
		RallyPoint.Position = mCurState == MoveState.IDLE ? transform.position : GetRandomPointInZone(Zone);
	}

	private void RandomAnimationDoneHandler()
	{
		// Unsubscribes first so the handler runs only once.
		CreatureAnimation.mAnimationDone -= RandomAnimationDoneHandler;
		mRandomIdleAnimationDone = true;
		CreatureAnimation.PlayAnimation(mCurAnimationType ?? AnimationType.IDLE, false);
	}
	
	private void JoyAnimationDoneHandler()
	{
		CreatureAnimation.mAnimationDone -= JoyAnimationDoneHandler;
		CreatureAnimation.PlayAnimation(mCurAnimationType ?? AnimationType.IDLE, false);
	}
	
	/// <summary>
	/// For unit vectors, power is |from - to|² / 2 = 1 - cos(angle), which exceeds 1 only past 90
	/// degrees; a full reversal gives 2 and doubles the speed.
	/// </summary>
	private float CalculateRotationSpeed(Vector3 _from, Vector3 _to)
	{
		var newSpeed = mRotationSpeed;
		var dif = _from - _to;
		var power = dif.sqrMagnitude / (_from.sqrMagnitude + _to.sqrMagnitude);
		if(power > 1)
			newSpeed *= power;
		return newSpeed;
	}
	
	private Vector3 GetRandomPointInZone(Zone _zone)
	{
		// Tries ten random points ahead, then accepts any random point of the zone.
		for (int i = 0; i < 10; i++)
		{
			
			var newPoint = _zone.RandomPoint;
			if(ChekTargetPointValid(newPoint))
				return newPoint;
		}
		return Zone.RandomPoint;
	}

	public bool ChekTargetPointValid(Vector3 _point)
	{
		// A point straight behind, at 180 degrees, fails.
		return Vector3.Angle(_point - transform.position, transform.forward) < 120;
	}
	
	/// <summary>
	/// Weighted pick among transitions ahead. With weights 1 and 3, need lies in [0, 4]: 0.8 picks
	/// the first and 2.5 the second. With no transition ahead, nothing changes, and SetZone still
	/// checks validity.
	/// </summary>
	private void UpdateZone()
	{
		var transitions = mZone.NearZones;
		var enableTransitions = new List< Zone.Transition >(transitions.Length);
		for (int i = 0; i < transitions.Length; i++)
		{
			if(ChekTargetPointValid(transitions[i].mZone.transform.position))
				enableTransitions.Add(transitions[i]);
		}
		
		var total = 0f;
		for (int i = 0; i < enableTransitions.Count; i++)
			total += enableTransitions[i].mWeight;
		var need = total * UnityEngine.Random.value;
		total = 0;
		for (int i = 0; i < enableTransitions.Count; i++)
		{
			total += enableTransitions[i].mWeight;
			if(total >= need)
			{
				SetZone(enableTransitions[i].mZone);
				break;
			}
		}
	}
	
	public void SetState(MoveState _state)
	{
		mCurState = _state;
		SetAnimation(_state, false);
	}
	
	/// <summary>
	/// Queues a joy clip for the next OnAnimationDone unless joy is already playing.
	/// </summary>
	public void Joy()
	{
		if(CreatureAnimation.CurrentAnimationType != AnimationType.JOY)
			mShouldPlayJoy = true;
	}
	
	public void RandomIdle()
	{
		if(mRandomIdleAnimationDone)
			mShouldPlayRandomIdle = true;
	}
	
	/// <summary>
	/// Forces idle, carries on any running fade from the source timer with emission off, and copies
	/// grow and evolution.
	/// </summary>
	public void ContinuePlayIdleAnimation(Creature _source)
	{
		mCurState = MoveState.IDLE;
		mCurAnimationType = AnimationType.IDLE;
		CreatureAnimation.PlayAnimation(AnimationType.IDLE, false);

		if (_source.mTimer != null)
		{
			if(Renderer.GetComponent<ParticleSystem>() != null)
				Renderer.GetComponent<ParticleSystem>().enableEmission = false;
			Show(_source.mTimer.timeValue, _source.mTimer.rate);
		}

		this.Grow = _source.Grow;

		ReplicateParams(_source);
	}

	/// <summary>
	/// With steps 0.3→12 and 1→24, grow 0.2 gives 12 and grow 0.5 gives 24; with no match the
	/// current frame rate is returned.
	/// </summary>
	private int GetFrameRate(float _grow)
	{
		for (int i = 0; i < mGrowToFrameRate.Count; i++)
		{
			if (mGrowToFrameRate[i].mAnimType != mCurAnimationType)
				continue;
			for (int j = 0; j < mGrowToFrameRate[i].mConfig.Count; j++)
			{
				if(_grow <= mGrowToFrameRate[i][j].mMaxGrow)
					return mGrowToFrameRate[i][j].mFrameRate;
			}
		}
		return DefaultFrameRate;

	}
	
	/// <summary>
	/// Same lookup as GetFrameRate, falling back to mDefaultSpeed.
	/// </summary>
	private float GetSpeed(float _grow)
	{
		for (int i = 0; i < mGrowToFrameRate.Count; i++)
		{
			if (mGrowToFrameRate[i].mAnimType != mCurAnimationType)
				continue;
			for (int j = 0; j < mGrowToFrameRate[i].mConfig.Count; j++)
			{
				if(_grow <= mGrowToFrameRate[i][j].mMaxGrow)
					return mGrowToFrameRate[i][j].mSpeed;
			}
		}
		return mDefaultSpeed;
	}

	/// <summary>
	/// Random time between 0 and twice the entry, so 30 gives 0 to 60; a state without an entry
	/// gives 0.
	/// </summary>
	private float GetStateTime(MoveState _state)
	{
		foreach (var timer in mTimers)
		{
			if(timer.mState == _state)
				return timer.mTime * UnityEngine.Random.value * 2;
		}
		return 0;
	}
	
	private ForwardMover mForwardMover;
	/// <summary>
	/// Stops wandering first; HandleOnReachPosition removes the mover on arrival or through
	/// StopRotate.
	/// </summary>
	public void RotateTo(Vector3 _target)
	{
		Stop();
		mForwardMover = gameObject.AddComponent<ForwardMover>();
		mForwardMover.OnReachPosition += HandleOnReachPosition;
		mForwardMover.Rotate(_target);
	}

	public void StopRotate()
	{
		if(mForwardMover != null)
			HandleOnReachPosition(mForwardMover);
	}

	private void HandleOnReachPosition(ForwardMover _source)
	{
		_source.OnReachPosition -= HandleOnReachPosition;
		Destroy(_source);
		mForwardMover = null;
	}

	private Timer mTimer;
	
	/// <summary>
	/// Ends any running fade first, snapping Alpha to 1, then lets the timer rate drive Alpha
	/// upward; Hide uses 1 - rate instead.
	/// </summary>
	public void Show(float _time, float _rate = 0)
	{
		if(mTimer != null)
			ShowOrFadeTimerIsUpHandler(mTimer);
		mTimer = Timer.Create<DummyTimer>(gameObject);
		mTimer.OnTick += ShowTimerTickHandler;
		mTimer.OnTimeIsUp += ShowOrFadeTimerIsUpHandler;
		mTimer.SetTime(_time, _rate);
	}
	
	public void StopAlphaAnimation()
	{
		if(mTimer != null)
			ShowOrFadeTimerIsUpHandler(mTimer);
	}
	
	/// <summary>
	/// Removes both tick handlers because it serves show and hide timers alike, then stops the
	/// timer and sets Alpha to 1.
	/// </summary>
	private void ShowOrFadeTimerIsUpHandler(Timer _source)
	{
		_source.OnTick -= HideTimerTickHandler;
		_source.OnTick -= ShowTimerTickHandler;
		_source.OnTimeIsUp -= ShowOrFadeTimerIsUpHandler;
		_source.Stop();
		Alpha = 1;
	}
	
	private void ShowTimerTickHandler(Timer _source, float _deltaTime)
	{
		Alpha = _source.rate;
	}

	public void Hide(float _time, float _rate = 0)
	{
		if(mTimer != null)
			ShowOrFadeTimerIsUpHandler(mTimer);
		
		mTimer = Timer.Create<DummyTimer>(gameObject);
		mTimer.OnTick += HideTimerTickHandler;
		mTimer.OnTimeIsUp += ShowOrFadeTimerIsUpHandler;
		mTimer.SetTime(_time, _rate);
	}
	
	private void HideTimerTickHandler(Timer _source, float _deltaTime)
	{
		Alpha = 1-_source.rate;
	}
	
	public void PlayCreatureSound(string _dragonTypeId, bool _playFeedSound = false)
	{
		// Keeps the part before the first underscore: "red_2" plays "dragon_red_open", or
		// "dragon_red" when the feed flag is set.
		var dragonTypeId = _dragonTypeId.Split(new char[]{'_'})[0];
		if(!_playFeedSound)
			dragonTypeId += "_open";
		FxSoundManager.Instance.SoundManager.Play("dragon_" + dragonTypeId, null, false, false);
	}
	
	public void ReplicateParams(Creature _source)
	{
		this.Grow = _source.Grow;
		if (_source.Evolved)
			this.Evolve();
	}

	/// <summary>
	/// Appends to the existing table for the type or creates one; an appended step only matches
	/// grows that no earlier step covers.
	/// </summary>
	public void AddConfig(AnimationType _animType, GrowToFrameRate _config)
	{
		for (int i = 0; i < mGrowToFrameRate.Count; i++)
		{
			if (mGrowToFrameRate[i].mAnimType == _animType)
			{
				mGrowToFrameRate[i].mConfig.Add(_config);
				return;
			}
		}
		mGrowToFrameRate.Add(new Pair{mAnimType = _animType});
		mGrowToFrameRate[mGrowToFrameRate.Count-1].mConfig.Add(_config);

	}

	/// <summary>
	/// Removes the index from every table of that type; an out-of-range index throws.
	/// </summary>
	public void RemoveConfig(AnimationType _animType, int _index)
	{
		for (var i = 0; i < mGrowToFrameRate.Count; i++)
		{
			if (mGrowToFrameRate[i].mAnimType == _animType)
			{
				mGrowToFrameRate[i].mConfig.RemoveAt(_index);
			}
		}
	}

	/// <summary>
	/// Copies the fields into the existing step object rather than replacing it.
	/// </summary>
	public void UpdateConfig(AnimationType _animType, int _index, GrowToFrameRate _config)
	{
		for (var i = 0; i < mGrowToFrameRate.Count; i++)
		{
			if (mGrowToFrameRate[i].mAnimType == _animType)
			{
				mGrowToFrameRate[i][_index].mMaxGrow = _config.mMaxGrow;
				mGrowToFrameRate[i][_index].mFrameRate = _config.mFrameRate;
				mGrowToFrameRate[i][_index].mSpeed = _config.mSpeed;
			}
		}
	}

	/// <summary>
	/// Returns a new array for the first matching table; the step objects are shared, so edits to
	/// them change the table. Returns an empty array when no table matches.
	/// </summary>
	public GrowToFrameRate[] GetConfigs(AnimationType _animType)
	{
		for (var i = 0; i < mGrowToFrameRate.Count; i++)
		{
			if (mGrowToFrameRate[i].mAnimType == _animType)
			{
				return mGrowToFrameRate[i].mConfig.ToArray();
			}
		}
		return new GrowToFrameRate[0];
	}
}
