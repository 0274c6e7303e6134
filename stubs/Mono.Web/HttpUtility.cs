// Stand-in for Mono.Web, which no package registry serves: its HttpUtility hands on to
// System.Web's.
using System.Collections.Specialized;

namespace Mono.Web
{
	public static class HttpUtility
	{
		public static NameValueCollection ParseQueryString(string query)
		{
			return System.Web.HttpUtility.ParseQueryString(query);
		}
	}
}
