using System;

namespace RALVALOR.Core.Users
{
    /// <summary>
    /// The player as telemetry knows them: an anonymous id, made once and kept in the player prefs.
    /// </summary>
    public class UserService
    {
        private readonly IPlayerPrefsRepository _playerPrefsRepository;

        public UserService(IPlayerPrefsRepository playerPrefsRepository)
        {
            _playerPrefsRepository = playerPrefsRepository;
        }

        public string UserId
        {
            get
            {
                if (!_playerPrefsRepository.HasKey(PlayerPrefsKey.UserId))
                {
                    _playerPrefsRepository.SetString(PlayerPrefsKey.UserId, Guid.NewGuid().ToString());
                    _playerPrefsRepository.Save();
                }

                return _playerPrefsRepository.GetString(PlayerPrefsKey.UserId);
            }
        }
    }
}
