using System;

namespace DRAVEVIO.TELRINIA.ABInstaller.Core
{
    /// <summary>
    /// The installer package is not intact: a version file is missing or its signature does not verify.
    /// </summary>
    [Serializable]
    public class IntegrityException : Exception
    {
        public IntegrityException()
            : base("The installer package is corrupt.")
        {
        }
    }
}
