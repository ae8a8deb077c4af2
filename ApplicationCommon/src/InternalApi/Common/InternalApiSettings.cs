/*
 * Base settings holder; all three values start as null until they are set.
 */
using System;

namespace ApplicationCommon.InternalApi.Common
{
    public abstract class InternalApiSettings : IInternalApiSettings
    {
        public String Token { get; set; } = null!;
        public String Address { get; set; } = null!;
        public String ApiClientName { get; set; } = null!;

       
    }
}
