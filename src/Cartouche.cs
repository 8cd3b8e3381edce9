/*
 * Spinning shell casing: Init picks a side, a random launch speed of 10 to 15 and a spin
 * direction. The next physics step adds one diagonal upward kick, and the casing keeps turning 10
 * degrees per step until it drops below y = -10, when it is recycled to the pool.
 */
using UnityEngine;

public class Cartouche : MonoBehaviour {

	float tiltAroundZ;
	bool finishInit;
	float gravity;
	float spinStep;
	bool isFalling;
	float rangeMove;
	bool isMoveToLeft;
	
	public void Init(bool moveToLeft)
	{
		isMoveToLeft = moveToLeft;
		rangeMove = Random.Range(10f, 15f);
		if(UnityEngine.Random.Range(0,2) == 1){
			spinStep = -10;
		}else
		{
			spinStep = 10;
		}
		isFalling = false;
		finishInit = true;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if(finishInit)
		{
			tiltAroundZ +=spinStep;
			transform.rotation = Quaternion.Euler(0, 0, tiltAroundZ);
			if(!isFalling)
			{
				if(isMoveToLeft)
				{
					rigidbody2D.velocity += new Vector2(-rangeMove,rangeMove);
				}else
				{
					rigidbody2D.velocity += new Vector2(rangeMove,rangeMove);	
				}
				isFalling = true;
			}
		}
		if(isFalling)
		{
			if(transform.position.y < -10)
			{
				ObjectPoolExtensions.Recycle(this);
			}
		}
	}
}
