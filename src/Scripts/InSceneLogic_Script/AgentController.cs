/*
 * Moves a NavMeshAgent. Setting Target sends the agent to the target's position at that moment, or
 * stops it when the target is null. The agent's speed is baseSpeed scaled by a factor from the
 * configs for the player's "speedwaiter" artifact level. This factor is applied in Awake and again
 * on each artifact-bought notification.
 */
using UnityEngine;
using UnityEngine.AI;

public class AgentController : MonoBehaviour
{
	[SerializeField]
	private NavMeshAgent agent;
	[SerializeField]
	private float baseSpeed;
	Transform target;

	public Transform Target
	{
		get { return target; }
		set 
		{
			target = value;
			if(target != null)
			{
				agent.SetDestination (target.position);
				agent.Resume ();
			}
			else
				agent.Stop();
		}
	}

	private float speedFactor;

	float SpeedFactor
	{
		set
		{
			speedFactor = value;
			agent.speed = baseSpeed * value;
		}

		get { return speedFactor; }
	}

	void Awake()
	{
		ApplySpeed ();
		NotificationCenter.DefaultCenter ().AddObserver (this, "OnArtifactBought");
	}

	void ApplySpeed()
	{
		// If the configs are not ready, the agent keeps its current speed.
		if (ConfigsData.I == null || !ConfigsData.I.IsInit)
			return;

		int level = UserData.I.GetArtifact ("speedwaiter");
		// Example: at level 2 this reads property "speed" under "speedwaiter_2"; a value of 1.5
		// with a baseSpeed of 4 gives an agent speed of 6.
		SpeedFactor = System.Convert.ToSingle( ConfigsData.I.GetArtifactPropertieValue(string.Format("speedwaiter_{0}",level),"speed"));
	}

	void OnArtifactBought(Notification notification)
	{
		ApplySpeed ();
	}
}
