/*
 * Adapts IUrlLauncher to the Url helper by passing each Uri as a string. Launch passes null as the
 * second argument.
 */
using System;
using Zalvazo.Internet;

namespace Zalvazo.Branding.Mainstream.Services.UrlLauncher
{
   public class ZalvazoUrlLauncher : IUrlLauncher
   {
      public bool Exists(Uri pageName)
      {
         return Url.Exists(pageName.ToString());
      }

      public void Launch(Uri pageName)
      {
         Url.Launch(pageName.ToString(), null);
      }
   }
}
