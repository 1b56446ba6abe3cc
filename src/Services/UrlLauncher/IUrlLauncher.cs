/*
 * Checks whether a URI target exists and opens it.
 */
using System;

namespace Zalvazo.Branding.Mainstream.Services.UrlLauncher
{
    public interface IUrlLauncher
    {
        bool Exists(Uri pageName);
        void Launch(Uri pageName);
    }
}
