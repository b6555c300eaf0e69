/*
 * Fetches classes from the classifier API once and caches the array, choosing the pair of
 * GetClasses arguments by the selected theme.
 */
using ApplicationInfo = Tallenex.LANTAVIA.AppInfo.ApplicationInfo;
using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI;
using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO;

namespace NORSATIA.LANTAVIA.Navisworks.InfiniClassifier.BusinessLogic
{
    public class LantaviaClassDtoProvider
    {
        /// <summary>
        /// Once set, later calls return this array even if the theme changes; a null result from
        /// the API leaves it unset, so the next call fetches again.
        /// </summary>
        private ClassDto?[]? _cachedClassDtos;

        private Api _client { get; set; }

        public LantaviaClassDtoProvider(Api client)
        {
            _client = client;
        }
        public ClassDto[] Provide()
        {
            if (_cachedClassDtos is not null)
                return _cachedClassDtos;

            if (ApplicationInfo.VendorInfoManager.SelectedTheme == "AGA")
            {
                _cachedClassDtos = _client.GetClasses(5, 44);
            }
            else
            {
                _cachedClassDtos = _client.GetClasses(14, 43);
            }
            return _cachedClassDtos;
        }
    }



}
