// Namespaces that files of the first commit import, and that hold nothing of their own yet.

namespace LanbeRix.CustomDrawing
{
	internal static class NamespaceAnchor
	{
	}
}

namespace LanbeRix.Common.UI.Extensions
{
	internal static class NamespaceAnchor
	{
	}
}

namespace LanbeRix.Extensions
{
	internal static class NamespaceAnchor
	{
	}
}
