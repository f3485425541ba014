using System;
using UnityEngine;

namespace lormelix
{
    public class AdsTimeManager : Singleton<AdsTimeManager>
    {
        private bool HasTimer(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public void SetTimer(string key)
        {
            PlayerPrefs.SetString(key, DateTime.Now.ToString());
        }

        /// <summary>
        /// Returns true when no timer is stored or the stored one has lasted more than the given
        /// minutes, and deletes an expired key so the next call also returns true.
        /// </summary>
        public bool CdOver(string key, int minutes)
        {
            if (!HasTimer(key)) return true;
            if ((DateTime.Now - GetTimer(key)).TotalMinutes > minutes)
            {
                DeleteTimer(key);
                return true;
            }

            return false;
        }
        public bool CdSecondOver(string key, int seconds)
        {
            if (!HasTimer(key)) return true;
            if ((DateTime.Now - GetTimer(key)).TotalSeconds > seconds)
            {
                DeleteTimer(key);
                return true;
            }

            return false;
        }

        private DateTime GetTimer(string key)
        {
            // Parses with the current culture, matching how SetTimer wrote it with
            // DateTime.ToString.
            return Convert.ToDateTime(PlayerPrefs.GetString(key));
        }

        private void DeleteTimer(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }
    }
}
