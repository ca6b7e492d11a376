/*
 * Moves the camera every late update toward the average position of its targets, pulling back or
 * in to fit the players. Depth comes from the largest distance between two living players, and the
 * position eases toward that goal. CamShake sets a jitter magnitude, and a delayed StopShake call
 * clears it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    #region Editor

    [HideInInspector]
    public List<Transform> Targets = new List<Transform>();

    [HideInInspector]
    public float TargetDepth = -350f;

	[HideInInspector]
	public float ShakeMagnitude;

    #endregion

    #region Custom Methods

	/// <summary>
	/// Jitter on each axis is up to half the amplitude either way, so 0.2 gives ±0.1 units, for
	/// duration seconds.
	/// </summary>
	public void CamShake(float amplitude, float duration)
	{
		ShakeMagnitude = amplitude;
		CancelInvoke ("StopShake");
		Invoke ("StopShake", duration);
	}

    #endregion

    #region Inherited Methods

    private void LateUpdate()
    {
        this.CalculateDepth();
        this.FollowPlayers();
    }

    #endregion

    #region Tools

    private void CalculateDepth()
    {
        float furthestDistance = 0;

        if (GameManager.I.LivePlayerCount > 1)
        {
            foreach (Profile src in GameManager.I.PlayerList)
            {
                foreach (Profile dst in GameManager.I.PlayerList)
                {
                    if (src != dst && src.Alive && dst.Alive)
                    {
                        float distance = Vector3.Distance(src.PlayerGameObject.transform.position, dst.PlayerGameObject.transform.position);

                        if (distance > furthestDistance)
                        {
                            furthestDistance = distance;
                        }
                    }
                }
            }
        }
        else if (GameManager.I.LivePlayerCount == 1 || GameManager.I.PlayerList.Count == 1)
        {
            // A single living or registered player gets a fixed spread of 3, which the clamp turns
            // into -200, the closest depth.
            furthestDistance = 3;
        }
        else
        {
            // If there are no f-ing players, camera should go PANIC!
            furthestDistance = 30;
        }

        // Depth is -10 times (10 plus the spread), clamped to -350..-200. A spread of 8 gives
        // -180, raised to -200; 20 gives -300; 30 gives -400, held at -350, so the no-player value
        // zooms fully out.
        this.TargetDepth = Mathf.Clamp((10 + furthestDistance) * -10, -350f, -200f);
    }

    private void FollowPlayers()
    {
        // With no targets the goal is the origin. The camera then covers 4 times deltaTime of the
        // remaining gap each frame, about 7% at 60 frames per second, so it eases in rather than
        // snapping.
        Vector3 targetCenter = Vector3.zero;

        if (this.Targets.Count != 0)
        {
            targetCenter = this.Targets.Aggregate(Vector3.zero, (current, target) => current + target.transform.position);
            targetCenter /= this.Targets.Count;
        }

        // Add depth to the consideration
        targetCenter.z = this.TargetDepth;

        // Move the camera
        this.transform.position = Vector3.Lerp(this.transform.position, targetCenter, 4f * Time.deltaTime);

        /* 
         * Shake Effect
         * Random.value is in [0.0,1.0]
         * By adding (value - 0.5f), we reached [-0.5,0.5]
         * And times the magnitudewe are around that point
         */
		Vector3 shakeTemp = this.transform.position;
		// The jitter is added after the lerp and written into the position, so the next frame's
		// lerp starts from the shaken point.
		shakeTemp.x += (Random.value - 0.5f) * this.ShakeMagnitude;
		shakeTemp.y += (Random.value - 0.5f) * this.ShakeMagnitude;
		this.transform.position = shakeTemp;

    }

    #endregion

	#region Shake Effect

	//Makes magnitude available to be used
	void Shake(float magnitude, float time) {
		ShakeMagnitude = magnitude;
		Invoke("StopShake",time);
	}

	//Stops magnitude effect and camera is unshook ;D
	void StopShake() {
		this.ShakeMagnitude = 0;
	}

	#endregion
}
