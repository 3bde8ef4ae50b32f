using System;
using System.Collections.Generic;
using System.Linq;

namespace Torvoto.Cef
{
    /// <summary>
    /// Sends requests for an overridden host (and path) to the override's target host (and path).
    /// </summary>
    public class ResponseFilter
    {
        private readonly ResourceOverride[] overrides;

        public ResponseFilter(IEnumerable<ResourceOverride> overrides)
        {
            this.overrides = overrides.Where(o => o.Match?.Host != null && o.Target?.Host != null).ToArray();
        }

        /// <summary>The address the request goes to instead, or the same address.</summary>
        public string Redirect(string url)
        {
            var uri = new Uri(url);
            foreach (var o in overrides)
            {
                if (!string.Equals(uri.Host, o.Match.Host, StringComparison.OrdinalIgnoreCase) ||
                    (o.Match.Path != null && !uri.AbsolutePath.StartsWith(o.Match.Path, StringComparison.OrdinalIgnoreCase)))
                    continue;
                var path = o.Match.Path == null ? uri.AbsolutePath : (o.Target.Path ?? "") + uri.AbsolutePath.Substring(o.Match.Path.Length);
                return new UriBuilder(uri) { Host = o.Target.Host, Path = path }.Uri.ToString();
            }
            return url;
        }
    }
}
