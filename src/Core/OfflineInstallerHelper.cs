using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.TELRINIA.ABInstaller.Core.InstallerDB;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common.XmlModel;

namespace DRAVEVIO.TELRINIA.ABInstaller.Core
{
    /// <summary>
    /// Compares the installed options with those an offline kit holds.
    /// </summary>
    public class OfflineInstallerHelper
    {
        /// <summary>
        /// Names of the installed options that the offline data does not hold.
        /// </summary>
        public List<string> IsAllInstalledOptionIsNotUpgradableOffline(string offlineDataPath)
        {
            HashSet<string> offlineOptions = new HashSet<string>(
                OptionSetDocument.Load(offlineDataPath).SelectMany(set => set.Options).Select(option => option.Name));
            return InstallerDataMgr.Instance.GetInstalledOptions()
                .Select(option => option.Name)
                .Where(name => !offlineOptions.Contains(name))
                .ToList();
        }
    }
}
