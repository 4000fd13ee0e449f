/*
 * Emits glitter particles from one of two named character frames while switched on. Setup binds a
 * character and creates the particle effect under it, and On and Off decide whether new particles
 * are added. Each Step counts down a 60-slot lifetime table. When adding, it takes the first free
 * slot, picks a random offset, speed, size and shade, shifts the offset by the chosen frame's
 * position in character space, and emits one particle. Draw passes the on flag to the effect.
 */
using UnityEngine;

public static class dq_kirakira {
}

public class CKira {

	private const int DQ_KIRA_MAX = 60;
	private const int LIFE_TIME = 25;
	private bool m_bSetup;
	private CCharacter2 m_chara;
	private bool m_bAdd;
	/// <summary>
	/// Remaining life for each slot, where 0 or less marks a free slot.
	/// </summary>
	private short[] m_cnt = new short[60];

	Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);
	Vector3 vel = new Vector3(0.0f, 0.0f, 0.0f);

	UnityGlitterEffect m_effect = new UnityGlitterEffect();

	public CKira()
	{
		Init();
	}
	
	public void Init()
	{
		m_chara = null;
		m_bSetup = false;
		m_effect.Cleanup();
	}

	public void Setup( CCharacter2 chara, mgCStack st, BytePtr buf, int texblock )
	{
		if( chara != null )
		{
			m_chara = chara;
            m_effect.Setup("WeatherParticleSystems/GlitterParticleSystem", m_chara.unityCharacter.transform);
			m_bAdd = false;
			m_bSetup = true;
		}
	}

	public void Step()
	{
		if(!m_bSetup)return;
		for( int i = 0 ; i < DQ_KIRA_MAX ; i++ )
		{
			if( m_cnt[i] <= 0 )continue;
			m_cnt[i]--;
		}
		if( m_bAdd )
		{
			int i = 0;
			for( ; i < DQ_KIRA_MAX ; i++ )
			{
				// Finds the first free slot, and if all 60 are busy nothing is emitted this step.
				if( m_cnt[i] <= 0 )break;
			}
			if( i < DQ_KIRA_MAX )
			{
				// For example, if FrameRate60 is 1, the slot stays busy for 25 steps.
				m_cnt[i] = (short)( LIFE_TIME / (int)App.FrameRate60 );

				pos.Set(0.0f,0.0f,0.0f);
				vel.Set(0.0f,0.0f,0.0f);

				float sz = 0.0f;
				// With rand non-negative, x ranges from -0.4 to 0.5, y from -0.19 to 0.2, z speed
				// from -5 to -3 and size from 0.1 to 0.39.
				pos[0] = (5.0f - (Conversion.rand() % 10)) / 10.0f;
				pos[1] = (20.0f - (Conversion.rand()% 40))/ 100.0f;
				vel[2] = -3.0f - (Conversion.rand() % 3);
				sz = ((Conversion.rand()%30) + 10) / 100.0f; // 0.1～0.3
			
			
				mgCFrame frame = null;
				// Even slots use WR41 and odd slots use WL41.
				if( ( i%2) == 0 )
				{
					frame = m_chara.GetFrame( "WR41" );
				}
				else
				{
					frame = m_chara.GetFrame( "WL41" );
				}
				
				if( frame != null )
				{
					// The frame's offset from the character root is rotated into the character's
					// local axes, so it adds to the local random offset.
					Vector3 pos1 = frame.unityNode.position - m_chara.unityCharacter.transform.position;
					Quaternion rot = Quaternion.Inverse(m_chara.unityCharacter.transform.rotation);
					pos1 = rot * pos1;
					pos = pos + pos1; 
				}

				// Lifetime in seconds is the slot's count divided by the fixed frame rate.
				float ls = (float)m_cnt[i] / App.FixedFrameRate;
		
				Color color = Color.white;
				// Subtracts the same 0 to about 0.49 from each channel, giving a grey no darker
				// than about 0.51.
				float color_add = (Conversion.rand() % 64) / 128.0f;
				color.r -= color_add;
				color.g -= color_add;
				color.b -= color_add;

				m_effect.particleSystem.Emit(pos, vel, sz, ls, (Color32)color);
			}
		}
	}
	public void Draw()
	{
		if(!m_bSetup)return ;
        // After Off, the effect keeps showing until its live particles die.
        m_effect.active = m_bAdd;
        m_effect.Draw();
	}

	public void On()
	{
		m_bAdd = true;
	}

	public void Off()
	{
		m_bAdd = false;
	}

	public void AddPos( Vector3 pos )
	{
	}
}
