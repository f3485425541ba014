/*
 * Keeps cooldown timers in PlayerPrefs: SetTimer stores the current local time under a key as an
 * invariant-culture string, and CdOver or CdSecondOver compare the time elapsed since then with a
 * limit in minutes or seconds. A key that was never set counts as an expired cooldown. Once a
 * cooldown is found expired its key is deleted, so later checks keep passing until SetTimer is
 * called again.
 */
using System;
using System.Globalization;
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
            PlayerPrefs.SetString(key, DateTime.Now.ToString(CultureInfo.InvariantCulture));
        }

        public bool CdOver(string key, int minutes)
        {
            if (!HasTimer(key)) return true;
            // The test is strictly greater: with minutes 5, exactly five minutes elapsed still
            // returns false.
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
            // Parses with the invariant culture, matching how SetTimer wrote it, so a change of
            // the device's locale between sessions still reads it.
            return Convert.ToDateTime(PlayerPrefs.GetString(key), CultureInfo.InvariantCulture);
        }

        private void DeleteTimer(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }
    }
}
