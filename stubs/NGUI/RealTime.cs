// Stands in for NGUI's RealTime: the frame time that ignores Time.timeScale (the engine's fixed frame step).
using UnityEngine;

static class RealTime
{
	/// <summary>
	/// A fixed step, unlike NGUI's measured unscaled frame time.
	/// </summary>
	public static float deltaTime => Engine.frameStep;
}
