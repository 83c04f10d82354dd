// Stand-in for the Unity engine (UnityEngine): inspector and context-menu attributes (markers only).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Markers storing only their text; unlike Unity, Tooltip isn't a PropertyAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public class ContextMenu : Attribute { public readonly string menuItem; public ContextMenu(string itemName) { menuItem = itemName; } }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
}
