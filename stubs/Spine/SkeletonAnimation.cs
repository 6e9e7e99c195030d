// Stand-in for spine-unity 2.x (outside library, not rebuilt): SkeletonRenderer and SkeletonAnimation, a renderer that draws nothing and advances its skeleton and state each frame.
using Spine;
using UnityEngine;

public class SkeletonRenderer : MonoBehaviour
{
	[System.NonSerialized] public Skeleton skeleton = new Skeleton();
}

public class SkeletonAnimation : SkeletonRenderer, ISkeletonAnimation
{
	[System.NonSerialized] public Spine.AnimationState state = new Spine.AnimationState();
	public float timeScale = 1f;

	public event UpdateBonesDelegate UpdateLocal;
	public event UpdateBonesDelegate UpdateWorld;
	public event UpdateBonesDelegate UpdateComplete;

	public int renderQueue { get; set; }
	public Skeleton Skeleton { get { return skeleton; } }

	// Each instance gets its own skeleton and state when it wakes (a copy made by Instantiate would share them).
	void Awake() { Reset(); }

	// A fresh skeleton and state: earlier animations and End handlers are gone.
	public void Reset()
	{
		skeleton = new Skeleton();
		state = new Spine.AnimationState();
	}

	void Update()
	{
		float delta = Time.deltaTime * timeScale;
		skeleton.Time += delta;
		state.Update(delta);
	}

	public void LateUpdate()
	{
		if (UpdateLocal != null) UpdateLocal(this);
		if (UpdateWorld != null) UpdateWorld(this);
		if (UpdateComplete != null) UpdateComplete(this);
	}
}
