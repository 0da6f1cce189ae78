/*
 * Grows an object once waitTimeBeforeScale has run out. For a non-particle object, Update adds
 * scaleSpeed per second to localScale and resets it to startScale every loopTime seconds when
 * loopTime is positive. OnWillRenderObject enlarges the live particles of the attached
 * ParticleSystem, and isScaleStart links the two.
 */
using UnityEngine;

public class Tool_ModelScaler : MonoBehaviour {

	private ParticleSystem particleSystem;
	private ParticleSystem.Particle[] particles;

	public bool isParticle;
	public Vector3 startScale = new Vector3(1,1,1);
    public float waitTimeBeforeScale;
    public Vector3 scaleSpeed;
	public float loopTime = 0;
	private float loopTimer = 0;
	
	bool isScaleStart = false;
	int scaledFrame = -1;

	void Start () {

		if( ! isParticle )
		{
			gameObject.transform.localScale = startScale;
		}
    }
	
	void Update () {
		
        waitTimeBeforeScale -= Time.deltaTime;

        if( 0 >= waitTimeBeforeScale )
		{
			isScaleStart = true;

			loopTimer += Time.deltaTime;
			// With loopTime 2, the scale snaps back to startScale on the first frame past 2 s,
			// then growth continues from there.
			if( 0 < loopTime && loopTime < loopTimer )
			{
				loopTimer = 0;
				if( ! isParticle )
				{
					gameObject.transform.localScale = startScale;
				}
			}

			if( ! isParticle )
			{
				gameObject.transform.localScale = gameObject.transform.localScale + scaleSpeed * Time.deltaTime;
			}
        }

    }

	private void InitIfNeed() {
		if (null == particleSystem)
			particleSystem = GetComponent<ParticleSystem>();

		// The buffer is reallocated only when maxParticles exceeds its length, so it is reused
		// across frames.
		if (null == particles || particles.Length < particleSystem.maxParticles)
			particles = new ParticleSystem.Particle[particleSystem.maxParticles];
	}

	public void OnWillRenderObject() {
		if (!isScaleStart || scaledFrame == Time.frameCount)
			return;
		scaledFrame = Time.frameCount;

		InitIfNeed();
		
		int count = particleSystem.GetParticles( particles );
		
		for (int i = 0; i < count; i++)
		{
			// Particles only grow by scaleSpeed.y, once a frame however many cameras render the
			// object.
			particles[i].size = particles[i].size + scaleSpeed.y * Time.deltaTime;
		}
		
		// Only the count particles read back are written, so unused buffer entries are ignored.
		particleSystem.SetParticles(particles, count);
	}
}
