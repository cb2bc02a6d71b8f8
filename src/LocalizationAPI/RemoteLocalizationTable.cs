/*
 * Loads a LocalizationData asset asynchronously, copies its table into a new string dictionary,
 * then unloads the asset and returns the copy.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using LANNOLIX.GenericAssetsPackage;

namespace LANNOLIX.Localization
{
    public class RemoteLocalizationTable : ILocalizationTable
    {
        private readonly IAsset<LocalizationData> asset;

        public RemoteLocalizationTable(IAsset<LocalizationData> asset)
        {
            this.asset = asset;
        }

        public async Task<Dictionary<string, string>> GetLocalizationsAsync(
            CancellationToken cancellationToken)
        {
            var locTable = await asset.LoadAsync();
            // The token is not passed to LoadAsync and is checked only after loading finishes.
            if (cancellationToken.IsCancellationRequested)
            {
                throw new TaskCanceledException();
            }

            // The copy is taken before Unload so the returned dictionary does not depend on the
            // asset. Add throws if a key repeats.
            var result = LocTableToMap(locTable.locTable);
            asset.Unload();

            return result;
        }

        private static Dictionary<string, string> LocTableToMap(
            LocalizationData.LocTable locTable)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (var kvp in locTable)
            {
                result.Add(kvp.Key, kvp.Value);
            }

            return result;
        }
    }
}
