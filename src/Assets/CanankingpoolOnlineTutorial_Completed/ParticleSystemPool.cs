using UnityEngine;
using System.Linq;

/// <summary>
/// Keeps a fixed set of inactive clones of one particle system and replays a free clone at a
/// requested position. The clones are built in Start, so the pool is empty until then.
/// </summary>
public class ParticleSystemPool : MonoBehaviour {

	public ParticleSystem system;
	public int poolAmount;

	ParticleSystem[] systems;

	private ParticleSystem GetParticleSystemClone ()
	{
		var g = (GameObject)Instantiate(system.gameObject);
		g.SetActive(false);
		return g.GetComponent<ParticleSystem>();
	}

	// Use this for initialization
	void Start () {
		systems = new ParticleSystem[poolAmount];
		// The first line only sizes the array, so Select runs once per slot and produces
		// poolAmount clones.
		systems = systems.Select(x => GetParticleSystemClone()).ToArray();
	}

	public ParticleSystem GetFreeParticleSystem()
	{
		// first inactive particle system
		var s = systems.First(p => !p.IsAlive());
		s.gameObject.SetActive(true);
		return s;
	}

	// Draws an effect at the given position (vector 3)
	public void DrawEffectAtWorldCoordinates(Vector3 position)
	{
		var s = GetFreeParticleSystem();
		s.transform.position = position;
		s.Play();
	}
}
