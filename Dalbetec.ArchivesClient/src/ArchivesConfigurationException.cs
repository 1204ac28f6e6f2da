using System;
using System.Runtime.Serialization;

namespace Dalbetec.ArchivesClient
{
    /// <summary>
    /// Hiányzó vagy hibás archívum beállítás (pl. nem megengedett szolgáltatás cím).
    /// </summary>
    [Serializable]
    public class ArchivesConfigurationException : Exception
    {
        public ArchivesConfigurationException(string message) : base(message) { }

        protected ArchivesConfigurationException(SerializationInfo serializationInfo, StreamingContext context) : base(serializationInfo, context) { }
    }
}
