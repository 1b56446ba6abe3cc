/*
 * Exception type with the four usual constructors. The protected constructor and [Serializable]
 * let it be rebuilt from SerializationInfo when serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvazo.Branding.Mainstream.Services.Settings
{
   [Serializable]
   public class SettingNotFoundException : Exception
   {
      public SettingNotFoundException()
      {
      }

      public SettingNotFoundException(string message) : base(message)
      {
      }

      public SettingNotFoundException(string message, Exception innerException) : base(message, innerException)
      {
      }

      protected SettingNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
      {
      }
   }
}
