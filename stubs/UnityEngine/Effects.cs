// Stand-in for the engine's particle systems (state only, no particles).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float startSpeed = 5f;
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }

		public void Play() { Play(true); }
		public void Play(bool withChildren) { Each(withChildren, p => { p.isPlaying = true; p.isPaused = false; }); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { Each(withChildren, p => { p.isPlaying = false; p.isPaused = false; }); }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { Each(withChildren, p => { if (p.isPlaying) { p.isPlaying = false; p.isPaused = true; } }); }

		void Each(bool withChildren, System.Action<ParticleSystem> act)
		{
			if (!withChildren) { act(this); return; }
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) act(p);
		}
	}
}
