/*
 * Replaces the materials on a track's renderers with copies whose textures load from
 * quality-specific resource folders, picked by the current device class. ApplyTrackQuality walks
 * every renderer under the track root and matches each shared material by name. It tries the
 * common per-track textures first and, only if none matched, the sky material and the track's
 * specific-material list. Each resource path joins a quality folder, looked up in the static
 * tables by device class and track, with a file name built from a two-digit track prefix. Copies
 * are cached in one array per call, so renderers that share a material name end up sharing one
 * copy. Callers pass one-based track IDs, and every table is indexed with trackID minus one.
 */
using System;
using UnityEngine;

/// <summary>
/// Every member is static, and no field is written after its initializer, so the class keeps no
/// state between calls. The only mutable data is the material array that ApplyTrackQuality creates
/// for each call. It passes that array by ref to the sky and track-specific helpers so that all
/// three paths fill and reuse the same cache.
/// </summary>
public class TRACKS_QUALITY
{
    /// <summary>
    /// Composite format for the file-name prefix. "{0:00}" zero-pads the number to two digits, so
    /// trackID 3 gives "track03_" and trackID 12 gives "track12_". Every texture, lightmap and
    /// specular file name in this class starts with this prefix. The name helpers must therefore
    /// receive the one-based track number, while the quality lookups receive the zero-based index.
    /// </summary>
    static string c_szCommonTexturePrefix = "track{0:00}_";
    /// <summary>
    /// Suffix per common texture, indexed by the integer value of eTrackCommonTexture, because
    /// GetTextureName casts the enum straight to an index. This order must follow that enum, and it
    /// must follow the row order of the per-track quality tables, which use the same cast.
    /// ApplyTrackQuality reads this array for every index below RTT_COUNT, so the array needs at
    /// least that many entries. The entries holding string.Empty are skipped there.
    /// </summary>
    static string[] c_arCommonTextureSuffix = new string[]
    {
        "alpha-railing",
        "alpha-tree",
        "barriers",
        "billboards",
        "building01",
        "building02",
        "ground01",
        "ground02",
        "ground02_alpha",
        "sky01",
        "sky02",
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty
    };

    /// <summary>
    /// Expected name of a track's sky material; trackID 3 gives "sky_03_material".
    /// TryApplySkyMaterial lower-cases and trims both this string and the renderer's material name
    /// before comparing them, so case and surrounding spaces in the material asset's name do not
    /// matter.
    /// </summary>
    static string c_szSkyMaterialName = "sky_{0:00}_material";

    /// <summary>
    /// Appended to the track prefix by GetLightMapName, so trackID 3 yields "track03_lightmap". The
    /// file name is the same for every quality level. Only the folder, chosen from the lightmap
    /// quality table, differs between device classes.
    /// </summary>
    static string c_szLightMapName = "lightmap";
    /// <summary>
    /// Used by GetSpecularMapName, for example "track05_specular" for trackID 5. Both the common
    /// and the track-specific paths fill a material's _Cube property with this file, loaded from
    /// the folder chosen by the cubemap quality table.
    /// </summary>
    static string c_szSpecularCubeMapName = "specular";
    /// <summary>
    /// Appended to the track prefix by GetCubeMapName, giving names such as "track01_cubemap".
    /// </summary>
    static string c_szCubeMapName = "cubemap";

    /// <summary>
    /// Appended to a full common texture name rather than to the suffix alone. The blend texture
    /// for "track03_ground02" is therefore "track03_ground02_alpha".
    /// </summary>
    static string c_szGroundAlphaName = "_alpha";

    // Number of quality entries per texture (one per device class)
    const int c_iDeviceClassCount = 22;

    /// <summary>
    /// Quality table for table index 0, used for trackID 1. It holds 11 rows of 22 entries: one row
    /// per common texture in eTrackCommonTexture order, one column per device class.
    /// GetTextureQualityFolder reads entry tex * 22 + device class. For example, device class 5 and
    /// the texture at suffix index 6 (ground01) give 5 + 132 = 137, the sixth entry of the seventh
    /// row, which is XLarge. Every row must stay exactly 22 long, or all later rows shift by one
    /// column.
    /// </summary>
    static eTextureQuality[] c_arTrack01TextureQuality = new eTextureQuality[]
    {
        // TRACK 01
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium
    };
    /// <summary>
    /// Table index 1, reached with trackID 2, using the same row-per-texture layout. As in the
    /// first table, the only XLarge entries sit in column 5 of the seventh and eighth rows, the
    /// ground01 and ground02 slots of the suffix order. For example, device class 5 with ground02
    /// (index 7) reads entry 154 + 5 = 159.
    /// </summary>
    static eTextureQuality[] c_arTrack02TextureQuality = new eTextureQuality[]
    {
        // TRACK 02
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium
    };
    /// <summary>
    /// Table index 2, used for trackID 3. The last column of each row, read when the device class
    /// is 21, is Medium. So for the texture at suffix index 3, the lookup reads 3 * 22 + 21 = 87
    /// and yields Medium.
    /// </summary>
    static eTextureQuality[] c_arTrack03TextureQuality = new eTextureQuality[]
    {
        // TRACK 03
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium
    };
    /// <summary>
    /// Table index 3, used for trackID 4. Columns 15 and 16 are Lowres in every row, so a device
    /// class of 15 or 16 gets the lowest folder for every common texture. For example, sky02 at
    /// suffix index 10 reads 220 + 15 = 235.
    /// </summary>
    static eTextureQuality[] c_arTrack04TextureQuality = new eTextureQuality[]
    {
        // TRACK 04
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium
    };
    /// <summary>
    /// Table index 4, used for trackID 5. With device class 0, the lookup lands on the first entry
    /// of a row, which is Lowres here. For example, the texture at suffix index 0 reads entry 0.
    /// </summary>
    static eTextureQuality[] c_arTrack05TextureQuality = new eTextureQuality[]
    {
        // TRACK 05
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium
    };
    /// <summary>
    /// Table index 5, used for trackID 6. Entry tex * 22 + 4 with ground01 (index 6) is 136, which
    /// is Large. Only column 5 of that row differs from the neighbouring columns.
    /// </summary>
    static eTextureQuality[] c_arTrack06TextureQuality = new eTextureQuality[]
    {
        // TRACK 06
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium
    };
    /// <summary>
    /// Table index 6, used for trackID 7. It has the same 22-column layout, so adding a device
    /// class means adding one entry to each of its 11 rows and raising c_iDeviceClassCount to
    /// match.
    /// </summary>
    static eTextureQuality[] c_arTrack07TextureQuality = new eTextureQuality[]
    {
        // TRACK 07
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium
    };
    /// <summary>
    /// Table index 7, used for trackID 8. A texture enum value of 11 or more would read beyond the
    /// 242 entries held here. Only the first 11 suffixes are non-empty, and ApplyTrackQuality skips
    /// the empty ones, so no such lookup happens there.
    /// </summary>
    static eTextureQuality[] c_arTrack08TextureQuality = new eTextureQuality[]
    {
        // TRACK 08
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium
    };
    /// <summary>
    /// Table index 8, used for trackID 9. Indexing is row by texture, then column by device class,
    /// the reverse nesting of the lightmap, cubemap and specific-material tables, which use one row
    /// per track.
    /// </summary>
    static eTextureQuality[] c_arTrack09TextureQuality = new eTextureQuality[]
    {
        // TRACK 09
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium
    };
    /// <summary>
    /// Table index 9, used for trackID 10. With device class 2 and sky01 (index 9), the lookup
    /// reads 2 + 198 = 200, which is Large.
    /// </summary>
    static eTextureQuality[] c_arTrack10TextureQuality = new eTextureQuality[]
    {
        // TRACK 10
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium
    };
    /// <summary>
    /// Table index 10, used for trackID 11. Its content and length follow the same 11 by 22 layout
    /// as every other per-track table.
    /// </summary>
    static eTextureQuality[] c_arTrack11TextureQuality = new eTextureQuality[]
    {
        // TRACK 11
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium
    };
    /// <summary>
    /// Table index 11, used for trackID 12. Each entry is turned into a folder name by
    /// QUALITY_SPECS.GetTextureQualityFolderName when a matching material is processed.
    /// </summary>
    static eTextureQuality[] c_arTrack12TextureQuality = new eTextureQuality[]
    {
        // TRACK 12
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium
    };
    /// <summary>
    /// Table index 12, used for trackID 13, the last entry of c_arTrackTextureQualities. Its sky
    /// rows are still read by the main loop if a material named "track13_sky01" or "track13_sky02"
    /// is found. TryApplySkyMaterial skips track 13 only for the sky_NN_material case.
    /// </summary>
    static eTextureQuality[] c_arTrack13TextureQuality = new eTextureQuality[]
    {
        // TRACK 13
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium
    };

    /// <summary>
    /// Per-track quality tables in track order. Entry k serves trackID k + 1, so the 13 entries
    /// cover trackID 1 to 13, and any other ID throws IndexOutOfRangeException inside
    /// GetTextureQualityFolder. A new track needs its table added here at the matching position,
    /// plus a row in each per-track table below and an entry in
    /// c_arTrackSpecificMaterialsToTextures.
    /// </summary>
    static eTextureQuality[][] c_arTrackTextureQualities = new eTextureQuality[][]
    {
        c_arTrack01TextureQuality,
        c_arTrack02TextureQuality,
        c_arTrack03TextureQuality,
        c_arTrack04TextureQuality,
        c_arTrack05TextureQuality,
        c_arTrack06TextureQuality,
        c_arTrack07TextureQuality,
        c_arTrack08TextureQuality,
        c_arTrack09TextureQuality,
        c_arTrack10TextureQuality,
        c_arTrack11TextureQuality,
        c_arTrack12TextureQuality,
        c_arTrack13TextureQuality
    };

    // LightMaps

    static eTextureQuality[] c_arTrackLightmapQualities = new eTextureQuality[]
    {
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium
    };

    // CubeMaps

    static eTextureQuality[] c_arTrackCubemapQualities = new eTextureQuality[]
    {
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium
    };

    /// <summary>
    /// Quality of the track-specific textures, 13 rows of 22 with one row per track, read at
    /// trackIndex * 22 + device class by GetTrackSpecificTextureQualityFolder. The lightmap and
    /// cubemap tables above share this layout. For example, trackID 4 with device class 15 reads 3
    /// * 22 + 15 = 81, which is Lowres.
    /// </summary>
    static eTextureQuality[] c_arTrackSpecificMaterialQualities = new eTextureQuality[]
    {
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium,
        eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Lowres, eTextureQuality.Lowres, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium
    };

    // Track specific materials

    static string[] c_arTrack01SpecificMaterialToTexture = new string[] { };
    /// <summary>
    /// Strings read two at a time. Even entries hold the exact material name to match, and odd
    /// entries the texture file loaded for it. This list has one pair, so its material copy lands
    /// in slot RTT_COUNT - 4 of the shared material array.
    /// </summary>
    static string[] c_arTrack02SpecificMaterialToTexture = new string[]
    {
        "Sun",              "track02_sun"
    };
    /// <summary>
    /// "lamplights" appears in several tracks' lists. Each list is consulted only for its own
    /// trackID, so the same material name maps here to this track's own "track03_lamplights" file.
    /// </summary>
    static string[] c_arTrack03SpecificMaterialToTexture = new string[]
    {
        "lamplights",       "track03_lamplights"
    };
    /// <summary>
    /// Three pairs, so they occupy slots RTT_COUNT - 4 to RTT_COUNT - 2 in list order. The second
    /// pair loads a file carrying another track's prefix. Its folder still comes from this track's
    /// row of the specific-material quality table, because the folder depends only on the track
    /// index.
    /// </summary>
    static string[] c_arTrack04SpecificMaterialToTexture = new string[]
    {
        "lamplights",       "track04_lamplights",
        "track02_sun",      "track02_sun",
        "track04_building03", "track04_building03"
    };
    /// <summary>
    /// Empty list, so the loop in TryApplyTrackSpecificMaterials never runs for trackID 5, and no
    /// renderer on that track is changed by that method.
    /// </summary>
    static string[] c_arTrack05SpecificMaterialToTexture = new string[] { };
    /// <summary>
    /// One pair mapping a material to a texture file of the same name. It is looked up in the
    /// folder chosen for trackID 6 in the specific-material quality table.
    /// </summary>
    static string[] c_arTrack06SpecificMaterialToTexture = new string[]
    {
        "track06_ground03",     "track06_ground03"
    };
    /// <summary>
    /// Four pairs, the most any list here holds, filling slots RTT_COUNT - 4 through RTT_COUNT - 1.
    /// The first two pairs load the same texture file but get separate slots, since the slot
    /// follows the pair's position, not the file. The last pair's "track02_Sun" differs in case
    /// from track 2's "Sun", and the name comparison is case-sensitive.
    /// </summary>
    static string[] c_arTrack07SpecificMaterialToTexture = new string[]
    {
        "track07_oilpump",          "track07_alpha-oilpump",
        "track07_alpha-oilpump",    "track07_alpha-oilpump",
        "track07_building03",          "track07_building03",
        "track02_Sun",              "track02_sun"
    };
    /// <summary>
    /// One pair, placed in slot RTT_COUNT - 4. Like every pair, it only affects renderers whose
    /// material name equals "track08_water" exactly.
    /// </summary>
    static string[] c_arTrack08SpecificMaterialToTexture = new string[]
    {
        "track08_water",        "track08_water"
    };
    /// <summary>
    /// Maps the shared "lamplights" material name to this track's own file, placed in slot
    /// RTT_COUNT - 4.
    /// </summary>
    static string[] c_arTrack09SpecificMaterialToTexture = new string[]
    {
        "lamplights",       "track09_lamplights"
    };
    /// <summary>
    /// Three pairs in slots RTT_COUNT - 4 to RTT_COUNT - 2. As in the track 7 list, the sun
    /// material is matched by the name "track02_Sun" with that exact casing.
    /// </summary>
    static string[] c_arTrack10SpecificMaterialToTexture = new string[]
    {
        "lamplights",       "track10_lamplights",
        "track02_Sun",      "track02_sun",
        "track10_building03", "track10_building03"
    };
    /// <summary>
    /// Two pairs, taking slots RTT_COUNT - 4 and RTT_COUNT - 3.
    /// </summary>
    static string[] c_arTrack11SpecificMaterialToTexture = new string[]
    {
        "lamplights",       "track11_lamplights",
        "track11_building03",   "track11_building03"
    };
    /// <summary>
    /// Two pairs, each mapping a material to a file of the same name. Both load from the folder
    /// chosen for trackID 12 in the specific-material quality table.
    /// </summary>
    static string[] c_arTrack12SpecificMaterialToTexture = new string[]
    {
        "track12_ground03",     "track12_ground03",
        "track12_water",       "track12_water"
    };

    /// <summary>
    /// Four pairs. The third matches a material carrying track 10's name and loads track 13's
    /// lamplights file, and the fourth maps "track13_lamplights" to itself. Pair k lands at slot
    /// RTT_COUNT - 4 + k, so a fifth pair in any list would index past the end of the material
    /// array.
    /// </summary>
    static string[] c_arTrack13SpecificMaterialToTexture = new string[]
    {
        "track13_building03", "track13_building03",
        "track13_building04", "track13_building04",
        "track10_lamplights", "track13_lamplights", "track13_lamplights", "track13_lamplights"
    };

    /// <summary>
    /// Indexed with trackID - 1 by TryApplyTrackSpecificMaterials, so entries must stay in track
    /// order. The 13 entries cover trackID 1 to 13.
    /// </summary>
    static string[][] c_arTrackSpecificMaterialsToTextures = new string[][]
    {
        c_arTrack01SpecificMaterialToTexture,
        c_arTrack02SpecificMaterialToTexture,
        c_arTrack03SpecificMaterialToTexture,
        c_arTrack04SpecificMaterialToTexture,
        c_arTrack05SpecificMaterialToTexture,
        c_arTrack06SpecificMaterialToTexture,
        c_arTrack07SpecificMaterialToTexture,
        c_arTrack08SpecificMaterialToTexture,
        c_arTrack09SpecificMaterialToTexture,
        c_arTrack10SpecificMaterialToTexture,
        c_arTrack11SpecificMaterialToTexture,
        c_arTrack12SpecificMaterialToTexture,
        c_arTrack13SpecificMaterialToTexture
    };

    /// <summary>
    /// Joins the two-digit prefix with the suffix for the texture's enum value. For example,
    /// trackID 7 with the texture at suffix index 4 gives "track07_building01". An enum value whose
    /// suffix is empty yields only "track07_", which is why the main loop skips those values.
    /// </summary>
    static string GetTextureName(eTrackCommonTexture tex, int trackID)
    {
        return (string.Format(c_szCommonTexturePrefix, trackID) + c_arCommonTextureSuffix[(int)tex]);
    }
    /// <summary>
    /// Name of the blend texture for a common texture. For example, trackID 2 with the texture at
    /// suffix index 7 gives "track02_ground02" plus "_alpha", that is "track02_ground02_alpha".
    /// </summary>
    static string GetAlphaTextureName(eTrackCommonTexture tex, int trackID)
    {
        return (GetTextureName(tex, trackID) + c_szGroundAlphaName);
    }
    /// <summary>
    /// Lightmap file name for a one-based track number, such as "track11_lightmap" for trackID 11.
    /// </summary>
    static string GetLightMapName(int trackID)
    {
        return (string.Format(c_szCommonTexturePrefix, trackID) + c_szLightMapName);
    }
    /// <summary>
    /// Specular file name for a one-based track number. Both material paths load this file into the
    /// _Cube property.
    /// </summary>
    static string GetSpecularMapName(int trackID)
    {
        return (string.Format(c_szCommonTexturePrefix, trackID) + c_szSpecularCubeMapName);
    }
    /// <summary>
    /// Cube map file name for a one-based track number, such as "track04_cubemap".
    /// </summary>
    static string GetCubeMapName(int trackID)
    {
        return (string.Format(c_szCommonTexturePrefix, trackID) + c_szCubeMapName);
    }
    /// <summary>
    /// Returns the resource folder for one common texture on one track. Unlike the name helpers, it
    /// takes the zero-based trackIndex, so callers pass trackID - 1. The result is only the folder
    /// part of "Textures/Tracks/&lt;folder&gt;/&lt;name&gt;".
    /// </summary>
    static string GetTextureQualityFolder(eTrackCommonTexture tex, int trackIndex)
    {
        // The texture picks a 22-entry row and the device class picks the column. For example,
        // device class 2 with sky01 (index 9) gives 2 + 9 * 22 = 200. A device class outside 0 to
        // 21 reads a neighbouring texture's row or runs off the end of the table.
        int reqIndex = ((int)DEVICE.DEVICE_CLASS) + ((int)tex * c_iDeviceClassCount);
        // Two array lookups: trackIndex outside 0 to 12 throws on the outer jagged array before
        // the entry is read.
        eTextureQuality tq1 = c_arTrackTextureQualities[trackIndex][reqIndex];

        return (QUALITY_SPECS.GetTextureQualityFolderName(tq1));
    }
    /// <summary>
    /// Lightmap quality depends on track and device class but not on which material asked for it.
    /// Every material with a _LightMap property on the same track therefore shares one folder, and
    /// the lightmap loaded into each is the same file.
    /// </summary>
    static string GetTrackLightmapQualityFolder(int trackIndex)
    {
        // One row per track. For example, trackIndex 2 with device class 0 gives 0 + 44 = 44,
        // which is Medium in the lightmap table.
        int reqIndex = ((int)DEVICE.DEVICE_CLASS) + (trackIndex * c_iDeviceClassCount);
        eTextureQuality tq1 = c_arTrackLightmapQualities[reqIndex];

        return (QUALITY_SPECS.GetTextureQualityFolderName(tq1));
    }
    /// <summary>
    /// Folder for the file loaded into _Cube, chosen per track and device class from the cubemap
    /// table.
    /// </summary>
    static string GetTrackCubemapQualityFolder(int trackIndex)
    {
        // Same row-per-track indexing as the lightmap lookup. For example, trackIndex 0 with
        // device class 18 reads entry 18, which is Large.
        int reqIndex = ((int)DEVICE.DEVICE_CLASS) + (trackIndex * c_iDeviceClassCount);
        eTextureQuality tq1 = c_arTrackCubemapQualities[reqIndex];

        return (QUALITY_SPECS.GetTextureQualityFolderName(tq1));
    }
    /// <summary>
    /// Folder for every texture named in the track's specific-material list. All pairs of one track
    /// share this folder, whichever material matched.
    /// </summary>
    static string GetTrackSpecificTextureQualityFolder(int trackIndex)
    {
        // For example, trackIndex 12 with device class 21 gives 21 + 264 = 285, the last entry of
        // the table.
        int reqIndex = ((int)DEVICE.DEVICE_CLASS) + (trackIndex * c_iDeviceClassCount);
        eTextureQuality tq1 = c_arTrackSpecificMaterialQualities[reqIndex];

        return (QUALITY_SPECS.GetTextureQualityFolderName(tq1));
    }
    /// <summary>
    /// Handles materials listed in the track's name/texture pairs. When the renderer's shared
    /// material name equals a listed name, it assigns the renderer a cached copy whose _MainTex,
    /// _LightMap and _Cube are loaded from resources. trackID is one-based and must be between 1
    /// and 13.
    /// </summary>
    static bool TryApplyTrackSpecificMaterials(Renderer r, ref Material[] arMaterials, int trackID)
    {
        bool bFoundMaterial = false;

        // Unity's object-to-bool conversion is false for both a null and a destroyed material, so
        // renderers without a usable material are left as they are.
        if (r.sharedMaterial)
        {
            // Steps by two so that index always points at a material name and index + 1 at its
            // texture file.
            for (int index = 0; index < c_arTrackSpecificMaterialsToTextures[trackID - 1].Length; index += 2)
            {
                // Plain string equality, so the case and spacing must match exactly. This differs
                // from the lower-cased comparisons used for common and sky materials.
                if (r.sharedMaterial.name == c_arTrackSpecificMaterialsToTextures[trackID - 1][index])
                {
                    // Track-specific copies take the last four slots of the material array, one
                    // per pair position. For example, the second pair (index 2) goes to slot
                    // RTT_COUNT - 4 + 1 = RTT_COUNT - 3.
                    int matIndex = ((int)eRequestedTrackTexture.RTT_COUNT - 4) + (index / 2);

                    // The first renderer carrying this material name builds and fills the copy.
                    // Later renderers with the same name skip loading and only receive the
                    // existing copy, so each texture loads at most once per ApplyTrackQuality
                    // call.
                    if (arMaterials[matIndex] == null)
                    {
                        // Copies the renderer's material so the textures set below land on the
                        // copy and the source material is left as it was.
                        arMaterials[matIndex] = new Material(r.sharedMaterial);

                        // Shaders without a _MainTex property skip this load entirely, so no
                        // texture file is read for them.
                        if (arMaterials[matIndex].HasProperty("_MainTex"))
                        {
                            // For example, trackID 3 matching "lamplights" builds
                            // "Textures/Tracks/<folder for index 2>/track03_lamplights".
                            string path = "Textures/Tracks/" + GetTrackSpecificTextureQualityFolder(trackID - 1) + "/" + c_arTrackSpecificMaterialsToTextures[trackID - 1][index + 1];
                            // Resources.Load returns null when no asset exists at the path, and
                            // the "as" cast also yields null for an asset that is not a Texture.
                            // Both cases fall through to the warning.
                            Texture tex = Resources.Load(path) as Texture;
                            if (tex)
                            {
                                arMaterials[matIndex].SetTexture("_MainTex", tex);
                            }
                            else
                            {
                                // When the file is missing, the copy keeps the texture it
                                // inherited from the original material. Passing the GameObject as
                                // the log context lets the editor highlight the renderer that
                                // asked for it.
                                Debug.LogWarning("Cannot find track specific texture : " + path, r.gameObject);
                            }
                        }

                        if (arMaterials[matIndex].HasProperty("_LightMap"))
                        {
                            // The folder comes from trackID - 1, but the file name takes the
                            // one-based trackID. For track 9, for example, that is "<folder for
                            // index 8>/track09_lightmap".
                            string path = "Textures/Tracks/" + GetTrackLightmapQualityFolder(trackID - 1) + "/" + GetLightMapName(trackID);
                            Texture tex = Resources.Load(path) as Texture;
                            if (tex)
                            {
                                arMaterials[matIndex].SetTexture("_LightMap", tex);
                            }
                            else
                            {
                                Debug.LogWarning("Cannot find track specific texture : " + path, r.gameObject);
                            }
                        }

                        if (arMaterials[matIndex].HasProperty("_Cube"))
                        {
                            // _Cube receives the specular file, not the cube map name, loaded from
                            // the folder chosen by the cubemap quality table.
                            string path = "Textures/Tracks/" + GetTrackCubemapQualityFolder(trackID - 1) + "/" + GetSpecularMapName(trackID);
                            Texture tex = Resources.Load(path) as Texture;
                            if (tex)
                            {
                                arMaterials[matIndex].SetTexture("_Cube", tex);
                            }
                            else
                            {
                                Debug.LogWarning("Cannot find track specific texture : " + path, r.gameObject);
                            }
                        }
                    }

                    // Runs whether the copy was just built or already cached, so every renderer
                    // with this material name ends up pointing at the same copy.
                    r.sharedMaterial = arMaterials[matIndex];
                }

                bFoundMaterial = true;
            }
        }

        return (bFoundMaterial);
    }
    /// <summary>
    /// Replaces a track's sky material with a copy whose _MainTex and _DetailTex come from the
    /// sky01 and sky02 files. The test requires a material, a track other than 13, a name equal to
    /// "sky_NN_material" ignoring case and surrounding spaces, and an empty RTT_SKY01 slot. Once
    /// one renderer has filled the slot, later calls in the same ApplyTrackQuality pass return
    /// false.
    /// </summary>
    static bool TryApplySkyMaterial(Renderer r, ref Material[] arMaterials, int trackID)
    {
        // Special case for Ares Hab which does not have a sky.
        if ((null != r.sharedMaterial) && trackID != 13 && r.sharedMaterial.name.ToLower().Trim() == string.Format(c_szSkyMaterialName, trackID).ToLower().Trim() && arMaterials[(int)eRequestedTrackTexture.RTT_SKY01] == null)
        {
            // The sky copy is cached in the RTT_SKY01 slot of the same array the common and
            // track-specific paths use.
            arMaterials[(int)eRequestedTrackTexture.RTT_SKY01] = new Material(r.sharedMaterial);

            if (arMaterials[(int)eRequestedTrackTexture.RTT_SKY01].HasProperty("_MainTex"))
            {
                // The folder comes from the sky01 row of this track's quality table. For example,
                // trackID 4 loads "Textures/Tracks/<folder>/track04_sky01".
                string path = "Textures/Tracks/" + GetTextureQualityFolder(eTrackCommonTexture.Sky01, trackID - 1) + "/" + GetTextureName(eTrackCommonTexture.Sky01, trackID);
                Texture tex = Resources.Load(path) as Texture;
                if (tex)
                {
                    arMaterials[(int)eRequestedTrackTexture.RTT_SKY01].SetTexture("_MainTex", tex);
                }
                else
                {
                    Debug.LogWarning("Cannot find sky texture : " + path, r.gameObject);
                }
            }

            if (arMaterials[(int)eRequestedTrackTexture.RTT_SKY01].HasProperty("_DetailTex"))
            {
                // The detail texture uses the sky02 row and file, for example "track04_sky02", so
                // the two sky layers can sit at different quality levels.
                string path = "Textures/Tracks/" + GetTextureQualityFolder(eTrackCommonTexture.Sky02, trackID - 1) + "/" + GetTextureName(eTrackCommonTexture.Sky02, trackID);
                Texture tex = Resources.Load(path) as Texture;
                if (tex)
                {
                    arMaterials[(int)eRequestedTrackTexture.RTT_SKY01].SetTexture("_DetailTex", tex);
                }
                else
                {
                    Debug.LogWarning("Cannot find sky texture : " + path, r.gameObject);
                }
            }

            r.sharedMaterial = arMaterials[(int)eRequestedTrackTexture.RTT_SKY01];

            // Returns true only after the copy was built and assigned. Its caller ignores this
            // value and still runs the track-specific check afterwards.
            return (true);
        }

        return (false);
    }

    /// <summary>
    /// Entry point, called with the root of a track and its one-based ID (1 to 13). It does not
    /// return anything. Instead it reassigns sharedMaterial on matching renderers and leaves the
    /// others untouched.
    /// </summary>
    public static void ApplyTrackQuality(ref GameObject trackRootNode, int trackID)
    {

        // One cache slot per requested texture, new for every call. Common textures use their enum
        // value as the slot, the sky uses RTT_SKY01, and specific pairs use the last four slots.
        // Calling again on the same track builds fresh copies rather than reusing earlier ones.
        Material[] arMats = new Material[(int)eRequestedTrackTexture.RTT_COUNT];
        // Without an argument, GetComponentsInChildren includes the root's own renderer and skips
        // inactive GameObjects. Renderers under inactive children keep their original materials.
        Renderer[] arRenderers = trackRootNode.GetComponentsInChildren<Renderer>();

        foreach (Renderer r in arRenderers)
        {
            bool bFoundMaterial = false;
            // Tries every common texture for each renderer. Suffix and table lookups below use the
            // same index as the enum value.
            for (int index = 0; index < (int)eRequestedTrackTexture.RTT_COUNT; ++index)
            {
                // An empty suffix would make the expected name just "trackNN_", so these slots are
                // never matched here. That leaves them free for sky and track-specific copies.
                if (c_arCommonTextureSuffix[index] == string.Empty)
                    continue;

                // Case-insensitive but untrimmed comparison against names such as
                // "track03_barriers". Names with trailing spaces do not match here.
                if (r.sharedMaterial && r.sharedMaterial.name.ToLower() == GetTextureName((eTrackCommonTexture)index, trackID).ToLower())
                {
                    // Set before the cache check, so a renderer that receives an existing copy
                    // also counts as matched and never reaches the sky and track-specific checks.
                    bFoundMaterial = true;

                    if (arMats[index] == null)
                    {
                        arMats[index] = new Material(r.sharedMaterial);
                        // Keeps the asset's name on the copy, because the ground02 test on the
                        // next line reads this name.
                        arMats[index].name = r.sharedMaterial.name;

                        // Contains matches both "trackNN_ground02" and "trackNN_ground02_alpha",
                        // so both materials get the replacement shader.
                        if (arMats[index].name.Contains("ground02"))
                        {
                            // Shader.Find returns null for an unknown name, which the following
                            // test treats as "leave the shader alone".
                            Shader newShader = Shader.Find(QUALITY_SPECS.GetGround02Shader());
                            // The colour override only runs when the shader actually changes. A
                            // copy that already uses the target shader keeps its original _Color.
                            if (newShader && !arMats[index].shader.Equals(newShader))
                            {
                                arMats[index].shader = newShader;

                                // Magenta is the value that leaves _Color untouched. Any other
                                // colour from QUALITY_SPECS is written to the road material.
                                if (QUALITY_SPECS.GetRoadColor() != Color.magenta)
                                    arMats[index].SetColor("_Color", QUALITY_SPECS.GetRoadColor());
                            }
                        }

                        if (arMats[index].HasProperty("_MainTex"))
                        {
                            // For example, trackID 3 with the barriers texture (index 2) loads
                            // "Textures/Tracks/<folder>/track03_barriers". The folder comes from
                            // row 2 of table index 2 for the current device class.
                            string path = "Textures/Tracks/" + GetTextureQualityFolder((eTrackCommonTexture)index, trackID - 1) + "/" + GetTextureName((eTrackCommonTexture)index, trackID);
                            Texture tex = Resources.Load(path) as Texture;
                            if (tex)
                            {
                                arMats[index].SetTexture("_MainTex", tex);
                            }
                            else
                            {
                                Debug.LogWarning("Cannot find texture : " + path, r.transform.gameObject);
                            }
                        }

                        if (arMats[index].HasProperty("_BlendTex"))
                        {
                            // The folder always comes from the Ground_A row of the quality table,
                            // whichever texture matched, while the file name follows the matched
                            // texture. For example, ground02 on track 3 loads
                            // "track03_ground02_alpha".
                            string path = "Textures/Tracks/" + GetTextureQualityFolder(eTrackCommonTexture.Ground_A, trackID - 1) + "/" + GetAlphaTextureName((eTrackCommonTexture)index, trackID);
                            Texture tex = Resources.Load(path) as Texture;
                            if (tex)
                            {
                                arMats[index].SetTexture("_BlendTex", tex);
                            }
                            else
                            {
                                Debug.LogWarning("Cannot find texture : " + path, r.transform.gameObject);
                            }
                        }

                        if (arMats[index].HasProperty("_LightMap"))
                        {
                            // Same lightmap file and folder for every common material on the
                            // track. Each matching copy sets its own reference to the loaded
                            // texture.
                            string path = "Textures/Tracks/" + GetTrackLightmapQualityFolder(trackID - 1) + "/" + GetLightMapName(trackID);
                            Texture tex = Resources.Load(path) as Texture;
                            if (tex)
                            {
                                arMats[index].SetTexture("_LightMap", tex);
                            }
                            else
                            {
                                Debug.LogWarning("Cannot find LightMap : " + path, r.transform.gameObject);
                            }
                        }

                        if (arMats[index].HasProperty("_Cube"))
                        {
                            // Like the track-specific path, it fills _Cube with the specular file
                            // from the cubemap-quality folder.
                            string path = "Textures/Tracks/" + GetTrackCubemapQualityFolder(trackID - 1) + "/" + GetSpecularMapName(trackID);
                            Texture tex = Resources.Load(path) as Texture;
                            if (tex)
                            {
                                arMats[index].SetTexture("_Cube", tex);
                            }
                            else
                            {
                                Debug.LogWarning("Cannot find CubeMap : " + path, r.transform.gameObject);
                            }
                        }
                    }

                    // Runs on every match, cached or not, so all renderers sharing a common
                    // material name share one copy. Using sharedMaterial points the renderer at
                    // that copy rather than giving it its own instance.
                    r.sharedMaterial = arMats[index];
                }
            }

            // Sky and track-specific checks only run for renderers that matched no common texture
            // name. A material whose name fits both a common texture and a specific pair is
            // handled as common.
            if (!bFoundMaterial)
            {
                // The return value is discarded. The track-specific check below still runs on the
                // renderer, now holding the sky copy if one was just assigned.
                TryApplySkyMaterial(r, ref arMats, trackID);
                // Handles the track's listed name/texture pairs, writing into the last four slots
                // of the same cache.
                TryApplyTrackSpecificMaterials(r, ref arMats, trackID);
            }
        }
    }
}
