/*
 * Sets the Active flag of every conveyor belt in a serialized list at once.
 */
using System.Collections.Generic;

using UnityEngine;

public class Activator : MonoBehaviour
{
	[SerializeField]
	private List<ConveyorBelt> belts;

	public void Activate(bool active = true)
	{
		foreach (ConveyorBelt item in belts)
		{
			item.Active = active;
		}
	}
}
