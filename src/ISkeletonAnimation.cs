/*
 * Spine skeleton contract: three UpdateBonesDelegate events, LateUpdate, and a read-only Skeleton.
 */
using Spine;

public interface ISkeletonAnimation
{
	event UpdateBonesDelegate UpdateLocal;
	event UpdateBonesDelegate UpdateWorld;
	event UpdateBonesDelegate UpdateComplete;

	void LateUpdate();

	Skeleton Skeleton { get; }
}
