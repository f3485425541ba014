/*
 * Empty marker component; BallMove detects it on trigger but does nothing.
 */
using UnityEngine;
namespace lanrorel
{
	public class EndPoint : MonoBehaviour
	{
		void Start()
		{
		}

		void Update()
		{
		}
	}
}
