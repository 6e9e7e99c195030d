/*
 * Spine enums for attachment kind, blending and texture wrap, plus interfaces for loading textures
 * and for timelines, whose Apply takes the previous time, the current time, an event list and
 * alpha.
 */
using System.Collections.Generic;

namespace Spine
{
	public enum AttachmentType
	{
		region,
		boundingbox,
		mesh,
		skinnedmesh
	}

	public enum BlendMode
	{
		normal,
		additive,
		multiply,
		screen
	}

	public interface TextureLoader
	{
		void Load(AtlasPage page, string path);
		void Unload(object texture);
	}

	public enum TextureWrap
	{
		MirroredRepeat,
		ClampToEdge,
		Repeat
	}

	public interface Timeline
	{
		void Apply(Skeleton skeleton, float lastTime, float time, List<Event> events, float alpha);
	}
}
