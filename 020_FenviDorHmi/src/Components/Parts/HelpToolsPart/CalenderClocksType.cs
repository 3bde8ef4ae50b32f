using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.Hmi.Components.Parts.HelpToolsPart {
    /// <summary>
    /// The ResourceKey strings are lookup keys for display text. Renaming a member does not change
    /// its key, but editing a key breaks the lookup.
    /// </summary>
    public enum CalenderClocksType {
        [ResourceKey("FenviDor.Components.Parts.HelpToolsPart.CalenderClocksType.NumberCalender")]
        NumberCalender,
        [ResourceKey(
            "FenviDor.Components.Parts.HelpToolsPart.CalenderClocksType.TableClocks")
        ]
        TableClocks,
        // Offered by 018's CalenderClocksTypeCollection: clock texts with seconds ("HH:MM:SS") and
        // without ("HH:MM").
        AmPmTime,
        AmPmShortTime
    }
}
