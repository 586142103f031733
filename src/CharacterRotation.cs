/*
 * Spins the scene object named FEMALE about its local Y axis while a rotate button is held,
 * updating every 0.015 seconds. Speed rises by 0.1 per tick up to speed and, after release, falls
 * by 0.1 to zero, or jumps straight there when the fade flags are off.
 */
using UnityEngine;

public class CharacterRotation : MonoBehaviour {
	
	Transform	target;
	public float	speed		= 1.0f;
	public bool fadeInSpeed		= true;
	public bool	fadeOutSpeed	= true;
	
	bool	isPressing			= false;
	float	mSpeed				= 0.0f;
	int		direction			= 1;
	
	void Start () 
	{
		target	= GameObject.Find("FEMALE").transform;
		InvokeRepeating("Move", 0.0f, 0.015f);
	}
	
	private void Move()
	{
		if (mSpeed <= 0f && !isPressing) return;
		
		if (!isPressing) 
		{
			mSpeed	= Mathf.Max(0, fadeOutSpeed ? mSpeed-0.1f : 0.0f);
		}
		else
		{
			mSpeed	= Mathf.Max(0.0f, fadeInSpeed ? Mathf.Min(mSpeed+0.1f, speed) : speed);
		}

		target.RotateAroundLocal(new Vector3(0f, 1f, 0f),direction*0.1f*mSpeed);
	}
	
	public void RotateClockwise()
	{
		StartPressing();
		direction	= 1;
	}
	
	public void RotateAnticlockwise()
	{
		StartPressing();
		direction	= -1;
	}
	
	public void StartPressing()
	{
		isPressing	= true;
	}
	
	public void FinishPressing()
	{
		isPressing	= false;
	}
}
