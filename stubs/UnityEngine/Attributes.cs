// Stand-in for the Unity engine's script attributes.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type[] types;
		public RequireComponent(params Type[] requiredComponents) { types = requiredComponents; }
	}
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	/// <summary>
	/// Drops min and max, which Unity keeps as fields.
	/// </summary>
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
