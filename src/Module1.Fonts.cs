using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal partial class Module1
{
    private static readonly string[] FontExtensions = { ".ttf", ".otf", ".ttc", ".pfb" };

    /// <summary>
    /// Finds the font file for a base font name in the system font folders (/usr/share/fonts,
    /// /usr/local/share/fonts and the user's). Level 0 takes the file whose name matches the base font
    /// (letters and digits, case ignored: DejaVuSans-Bold, DejaVuSans,Bold); higher levels take a file of its
    /// family (the name before '-' or ','), else of its kind (fixed pitch: mono, serif, else sans), else any,
    /// the closest in boldness (weight 600 and above or a bold name) and slant (the italic flag or name), then
    /// the shortest name. The CID collection does not narrow the search.
    /// </summary>
    /// <returns>The file's file:// URI, or null if none matches.</returns>
    internal static string FindFontUri(string baseFont, string cidFontCollection, uint flags, uint weight, ulong fallbackLevel)
    {
        string home = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);
        List<string> files = new[] { "/usr/share/fonts", "/usr/local/share/fonts", Path.Combine(home, ".fonts"), Path.Combine(home, ".local/share/fonts") }
            .Where(Directory.Exists)
            .SelectMany(folder => Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories))
            .Where(file => FontExtensions.Contains(Path.GetExtension(file).ToLowerInvariant()))
            .OrderBy(file => file, StringComparer.Ordinal)
            .ToList();
        string name = FontKey(baseFont ?? "");
        string match = files.FirstOrDefault(file => FontKey(Path.GetFileNameWithoutExtension(file)) == name);
        if (match == null && fallbackLevel > 0 && files.Count > 0)
        {
            string family = FontKey((baseFont ?? "").Split('-', ',')[0]);
            string kind = (flags & 0x1) != 0 ? "mono" : (flags & 0x2) != 0 ? "serif" : "sans";
            Func<string, string> key = file => FontKey(Path.GetFileNameWithoutExtension(file));
            List<string> candidates = files.Where(file => family.Length > 0 && key(file).StartsWith(family, StringComparison.Ordinal)).ToList();
            if (candidates.Count == 0)
                candidates = files.Where(file => key(file).Contains(kind) && (kind != "serif" || !key(file).Contains("sans"))).ToList();
            if (candidates.Count == 0)
                candidates = files;
            bool bold = weight >= 600 || name.Contains("bold");
            bool italic = (flags & 0x40) != 0 || name.Contains("italic") || name.Contains("oblique");
            match = candidates
                .OrderBy(file => (key(file).Contains("bold") != bold ? 1 : 0) + ((key(file).Contains("italic") || key(file).Contains("oblique")) != italic ? 1 : 0))
                .ThenBy(file => key(file).Length)
                .First();
        }
        return match == null ? null : new Uri(match).AbsoluteUri;
    }

    /// <summary>
    /// A font name reduced to its lower case letters and digits.
    /// </summary>
    private static string FontKey(string name)
    {
        return new string(name.Where(char.IsLetterOrDigit).Select(char.ToLowerInvariant).ToArray());
    }
}
