/*
 * Slows every live particle each frame and applies a per-frame gravity step. Once a particle has
 * used more than stop_time of its life, each velocity component shrinks toward zero and gravity is
 * subtracted.
 */
using UnityEngine;

[ExecuteInEditMode] // to show preview when editing in editor

public class QT_particle_drag : MonoBehaviour 
{
    public float start_speed = 30;
    public float stop_time = 0.03f;
    public float stop_speed = 0.03f;
    public Vector3 gravity=Vector3.zero;
    //重力による影響下はここでやるよ
	void LateUpdate()
	{
		// get every particle in our particle system
		
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[particleSystem.particleCount+1];
		
		int count = particleSystem.GetParticles(particles);
		
		int i = 0;
        particleSystem.startSpeed = start_speed;
		while( i < count )
		{
            // lifetime is the remaining life, so the ratio falls from 1; with stop_time 0.03, drag
            // starts after 3% of the life has passed.
            if (particles[i].lifetime / particles[i].startLifetime < 1 - stop_time)
			{
                //速度を減少

                if (particles[i].velocity.x > 0)
                    particles[i].velocity -= new Vector3(particles[i].velocity.x * stop_speed, 0, 0);

                // Both signs get the same update, so each component loses stop_speed of its own
                // value, e.g. 10 becomes 9.7 at 0.03. Steps are per frame, not scaled by frame
                // time.
                if (particles[i].velocity.x < 0)
                   particles[i].velocity -= new Vector3(particles[i].velocity.x * stop_speed, 0, 0);

                if (particles[i].velocity.y > 0)
                   particles[i].velocity -= new Vector3(0,particles[i].velocity.y * stop_speed, 0);

                if (particles[i].velocity.y < 0)
                  particles[i].velocity -= new Vector3(0,particles[i].velocity.y * stop_speed, 0);

                if (particles[i].velocity.z > 0)
                  particles[i].velocity -= new Vector3(0,0,particles[i].velocity.z * stop_speed);

                if (particles[i].velocity.z < 0)
                    particles[i].velocity -= new Vector3(0,0,particles[i].velocity.z * stop_speed);

                // Gravity is subtracted as a fixed amount per frame, only while drag is active.
                particles[i].velocity -= gravity;
			}	
			i++;
		}
		particleSystem.SetParticles(particles, count);
	}



}
