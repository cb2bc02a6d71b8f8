using UnityEngine;

namespace LANNOLIX.Extensions.Editor
{
	/// <summary>
	/// Marks a field as read-only in the inspector; its drawer is editor code, not part of this module.
	/// </summary>
	public class ShowOnlyAttribute : PropertyAttribute
	{
	}
}
