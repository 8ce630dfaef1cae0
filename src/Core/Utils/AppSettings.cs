/*
 * Typed wrappers over LocalSettings. Each property reads and writes under a key equal to its own
 * member name, so renaming a property changes its key and leaves values stored under the old name
 * unread. Each getter falls back to a default when nothing is stored under its key.
 */
using PrideRel.Constants;
using PrideRel.Util;

namespace PrideRel.Core.Utils
{
    public static class AppSettings
    {
        public static bool IsLoggedIn
        {
            // Defaults to false, so a fresh install reads as signed out.
            get => LocalSettings.GetValue(nameof(IsLoggedIn), false);
            set => LocalSettings.SetValue(nameof(IsLoggedIn), value);
        }

        public static string CompanyCode
        {
            // Empty string, not null, when no code has been stored.
            get => LocalSettings.GetValue(nameof(CompanyCode), string.Empty);
            set => LocalSettings.SetValue(nameof(CompanyCode), value);
        }

        public static string LastFullSyncZp
        {
            // Before any write, both sync stamps read as DB_ZERO_PLUS_DATE.
            get => LocalSettings.GetValue(nameof(LastFullSyncZp), ValueConstants.DB_ZERO_PLUS_DATE);
            set => LocalSettings.SetValue(nameof(LastFullSyncZp), value);
        }

        public static string LastLocalSyncZp
        {
            get => LocalSettings.GetValue(nameof(LastLocalSyncZp), ValueConstants.DB_ZERO_PLUS_DATE);
            set => LocalSettings.SetValue(nameof(LastLocalSyncZp), value);
        }

        public static bool CrossApplicationToastMessageIssued
        {
            get => LocalSettings.GetValue(nameof(CrossApplicationToastMessageIssued), false);
            set => LocalSettings.SetValue(nameof(CrossApplicationToastMessageIssued), value);
        }

        public static int CrossApplicationToastMessageCounter
        {
            // Reads 0 until a value has been stored.
            get => LocalSettings.GetValue(nameof(CrossApplicationToastMessageCounter), 0);
            set => LocalSettings.SetValue(nameof(CrossApplicationToastMessageCounter), value);
        }

        public static string professionId
        {
            // The key is the member name exactly as written, lower-case first letter included, so
            // it is "professionId".
            get => LocalSettings.GetValue(nameof(professionId), string.Empty);
            set => LocalSettings.SetValue(nameof(professionId), value);
        }

        public static string userTypeID
        {
            // Likewise keyed "userTypeID", with the casing of the name.
            get => LocalSettings.GetValue(nameof(userTypeID), string.Empty);
            set => LocalSettings.SetValue(nameof(userTypeID), value);
        }

        public static string LastSignOutDay
        {
            get => LocalSettings.GetValue(nameof(LastSignOutDay), string.Empty);
            set => LocalSettings.SetValue(nameof(LastSignOutDay), value);
        }

        public static bool SynchronisationInprogress
        {
            // Reads false when never written.
            get => LocalSettings.GetValue(nameof(SynchronisationInprogress), false);
            set => LocalSettings.SetValue(nameof(SynchronisationInprogress), value);
        }
    }
}
