/*
 * Gives static, lazy access to one shared language settings service backed by a new
 * PlayerPrefsRepository. The first read of Instance creates and initializes it, and Dispose on any
 * holder object clears the shared field, so the next read builds and initializes a fresh service.
 */
using RALVALOR.Core.Models;
using RALVALOR.Core.Users;

namespace RALVALOR.Game.Settings
{
    public class LanguageSettingsServiceInstanceHolder : System.IDisposable
    {
        private static ILanguageSettingsService _instance;

        public static ILanguageSettingsService Instance
        {
            get
            {
                if (_instance == null)
                {
                    LanguageSettingsService instance = new LanguageSettingsService(new PlayerPrefsRepository());
                    // Initialize runs before the instance is stored, so the field only ever holds
                    // an initialized service.
                    instance.Initialize();
                    _instance = instance;
                }

                return _instance;
            }
        }
        
        public void Dispose()
        {
            _instance = null;
        }
    }
}
