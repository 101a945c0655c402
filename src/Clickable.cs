/*
 * Makes a building respond to clicks. It swaps the shader between selected and unselected on its
 * materials, puts the current archipelago's ground texture and tile size on ground materials, and
 * plays selection and click clips. Clips are started frozen and moved forward by hand in Update.
 * OnCreate must run first, because it collects the materials and loads the shaders and texture
 * from the resource storage. Click and Release only pass input events on to subscribers, and
 * Release also plays the click clip when the map is local.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Clickable : ViewBaseForViewModel<ClickableViewModel>
{
	protected const string UNSELECTED_SHADER = "Mobile-UnselectedBuilding";

	protected const string SELECTED_SHADER = "Mobile-SelectedBuilding";

	public Animation mClickAnimation;

	public Renderer[] mRenderes = new Renderer[0];

	private List<Material> materialsForReplaceShader;

	private List<Material> materialsForReplaceGroundTexture;

	/// <summary>
	/// Names of clips that Update is stepping by hand; entries are added by PlayAnimation and
	/// removed when a clip ends.
	/// </summary>
	private LinkedList<string> mNowPlaying = new LinkedList<string>();

	private Shader selectedShader;

	private Shader unselectedShader;

	public string mSelectedShaderName;

	public string mUnselectedShaderName;

	private Texture groundTexture;

	public bool Selected { get; private set; }

	public override ViewType ViewType
	{
		get
		{
			return ViewType.ChildComponent;
		}
	}

	public event Action<GameInput.InputEvent> OnClick;

	public event Action<GameInput.InputEvent> OnRelease;

	public override void OnCreate()
	{
		base.OnCreate();
		Collider clickCollider = base.gameObject.GetComponent<Collider>();
		if (clickCollider != null)
		{
			clickCollider.isTrigger = true;
		}
		// Only an empty name falls back to the default shader; a null name is kept as it is.
		if (mSelectedShaderName == string.Empty)
		{
			mSelectedShaderName = "Mobile-SelectedBuilding";
		}
		if (mUnselectedShaderName == string.Empty)
		{
			mUnselectedShaderName = "Mobile-UnselectedBuilding";
		}
		// Has to run before ResetShaders and SetCurrentIslandTexture, which loop over the lists
		// this fills.
		FindAllMaterials();
		groundTexture = base.Use<IResourceStorage>().Get<Texture>(base.ViewModel.GroundTextureName);
		EnableClickAnimation = base.ViewModel.IsLocalMap;
		ResetShaders();
		SetCurrentIslandTexture();
	}

	private void FindAllMaterials()
	{
		materialsForReplaceShader = new List<Material>();
		materialsForReplaceGroundTexture = new List<Material>();
		// Materials of the listed renderers get both the shader swap and the ground texture.
		foreach (Renderer renderer in mRenderes)
		{
			Material[] materials = renderer.materials;
			foreach (Material item in materials)
			{
				materialsForReplaceShader.Add(item);
				materialsForReplaceGroundTexture.Add(item);
			}
		}
		// Child renderers, inactive ones included, add only materials that have a _GroundTex
		// property, and only to the ground-texture list.
		Renderer[] childRenderers = base.gameObject.GetComponentsInChildren<Renderer>(true);
		foreach (Renderer childRenderer in childRenderers)
		{
			Material[] childMaterials = childRenderer.materials;
			foreach (Material material in childMaterials)
			{
				if (material.HasProperty("_GroundTex"))
				{
					materialsForReplaceGroundTexture.Add(material);
				}
			}
		}
	}

	public void ResetShaders()
	{
		selectedShader = base.Use<IResourceStorage>().Get<Shader>(mSelectedShaderName);
		unselectedShader = base.Use<IResourceStorage>().Get<Shader>(mUnselectedShaderName);
		SetShader(unselectedShader);
	}

	public void Click(GameInput.InputEvent _event)
	{
		if (this.OnClick != null)
		{
			this.OnClick(_event);
		}
	}

	public void Select()
	{
		Selected = true;
		PlayAnimation("SelectBuilding");
		base.Use<IFxSoundManager>().SoundManager.Play("select");
		SetShader(selectedShader);
	}

	public void Deselect()
	{
		Selected = false;
		PlayAnimation("DeselectBuilding");
		SetShader(unselectedShader);
	}

	public void EnableTutorHighlight()
	{
		Selected = true;
		// The Tutor clip is loaded and added once per Animation; later calls find it by name and
		// reuse it.
		if (mClickAnimation != null && mClickAnimation.GetClip("Tutor") == null)
		{
			AnimationClip animationClip = base.Use<IResourceStorage>().Get<AnimationClip>("TutorialSelectBuilding");
			mClickAnimation.AddClip(animationClip, "Tutor");
		}
		PlayAnimation("Tutor");
		SetShader(selectedShader);
	}

	private void PlayAnimation(string _animationName)
	{
		// Does nothing if there is no Animation or no clip with that name.
		if (!(mClickAnimation == null) && !(mClickAnimation[_animationName] == null))
		{
			mNowPlaying.AddLast(_animationName);
			mClickAnimation.Play(_animationName);
			// Time and speed are set to 0 so Unity does not advance the clip; Update moves time by
			// deltaTime and calls Sample to show each frame.
			mClickAnimation[_animationName].time = 0f;
			mClickAnimation[_animationName].speed = 0f;
		}
	}

	public override void Update()
	{
		base.Update();
		if (mNowPlaying.Count == 0)
		{
			return;
		}
		if (mClickAnimation == null)
		{
			return;
		}
		LinkedListNode<string> node = mNowPlaying.First;
		while (node != null)
		{
			// A looping clip keeps advancing and is taken off the list only when another entry
			// follows it.
			if (mClickAnimation[node.Value].wrapMode == WrapMode.Loop)
			{
				mClickAnimation[node.Value].time += Time.deltaTime;
				mClickAnimation.Sample();
				LinkedListNode<string> loopedNode = node;
				node = node.Next;
				if (node != null)
				{
					mNowPlaying.Remove(loopedNode);
				}
			}
			else if (mClickAnimation[node.Value].time + Time.deltaTime >= mClickAnimation[node.Value].length)
			{
				// Clamps to the last frame: with length 0.5, time 0.45 and deltaTime 0.1, time
				// becomes 0.5, the clip is sampled and removed.
				mClickAnimation[node.Value].time = mClickAnimation[node.Value].length;
				mClickAnimation.Sample();
				LinkedListNode<string> finishedNode = node;
				node = node.Next;
				mNowPlaying.Remove(finishedNode);
				// After a deselect, the unselected shader is set again once every tracked clip has
				// finished.
				if (!Selected && mNowPlaying.Count == 0)
				{
					SetShader(unselectedShader);
				}
			}
			else
			{
				mClickAnimation[node.Value].time += Time.deltaTime;
				mClickAnimation.Sample();
			}
			if (node != null)
			{
				node = node.Next;
			}
		}
	}

	public bool EnableClickAnimation { get; set; }

	public void Release(GameInput.InputEvent _click)
	{
		if (EnableClickAnimation)
		{
			PlayAnimation("Click");
		}
		if (this.OnRelease != null)
		{
			this.OnRelease(_click);
		}
	}

	private void SetShader(Shader _shader)
	{
		// Every collected material gets the shader; no per-material original is kept.
		foreach (Material item in materialsForReplaceShader)
		{
			item.shader = _shader;
		}
	}

	private void SetCurrentIslandTexture()
	{
		foreach (Material item in materialsForReplaceGroundTexture)
		{
			if (item == null)
			{
				continue;
			}
			item.SetTexture("_GroundTex", groundTexture);
			item.SetFloat("_Tile", base.ViewModel.TileSize);
		}
	}
}
