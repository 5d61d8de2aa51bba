/*
 * Holds minimum and maximum particle size and emission values as plain fields.
 */
using UnityEngine;

class AmbientParticleSettings {
	public float minSize;
	public float maxSize;
	public float minEmission;
	public float maxEmission;
}
