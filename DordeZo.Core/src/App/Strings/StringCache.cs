/*
 * Hands out 369 strings, numbered 0 to 368, each decoded on first use from one shared UTF-8 byte
 * buffer and then kept in a parallel string array. Every GetStringN method checks slot N of
 * CachedStrings and, only when that slot is null, calls DecodeString with N plus a fixed byte
 * offset and byte length. DecodeString decodes that slice, stores the text in slot N and returns
 * it. The slices lie end to end with no gaps or overlap: each offset is the previous offset plus
 * the previous length, so together they cover bytes 0 through 18359. Data and CachedStrings must
 * both be assigned before the first getter runs.
 */
#pragma warning disable
#nullable disable
using System.Runtime.InteropServices;
using System.Text;
#pragma warning restore

namespace App.Strings
{
    [StructLayoutAttribute(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal partial class StringCache
    {
      /// <summary>
      /// Holds the encoded text of every string as consecutive UTF-8 byte runs, addressed only
      /// through the offset and length constants written into the getters. Inserting, removing or
      /// resizing any run shifts every later offset, and every one of those constants would then
      /// have to be rewritten. The array must span at least 18360 bytes, the end of the last run
      /// (18351 + 9). A shorter array makes Encoding.GetString throw ArgumentOutOfRangeException
      /// for any slice that runs past its end. A null field makes the first decode throw
      /// ArgumentNullException.
      /// </summary>
      internal static byte[] Data;
      /// <summary>
      /// Lookup table indexed by string number: a null slot means the string has not been decoded
      /// yet, and any non-null slot is returned as it is, without reading Data. It needs at least
      /// 369 elements because GetString368 reads index 368. A null field or a shorter array fails
      /// with NullReferenceException or IndexOutOfRangeException before any decoding starts.
      /// Whatever is written into a slot directly is what the matching getter returns from then on,
      /// because the getter never compares the slot against Data.
      /// </summary>
      internal static string[] CachedStrings;

      /// <summary>
      /// Decodes length bytes of Data starting at offset as UTF-8, stores the text in
      /// CachedStrings[index] and returns it, so each getter pays the decoding cost once. The three
      /// arguments are independent and nothing checks that index belongs to the slice. A getter
      /// that passed the wrong index would fill another string's slot and decode its own slice
      /// again on every call. Length counts bytes, not characters, so a 62-byte run yields fewer
      /// than 62 chars whenever it contains multi-byte sequences.
      /// </summary>
      private static string DecodeString(int index, int offset, int length)
      {
        // Encoding.UTF8 replaces malformed byte sequences with U+FFFD instead of throwing. A slice
        // whose boundary falls inside a multi-byte character therefore still decodes, with
        // replacement characters at the cut. Each call builds a new string object, which is why
        // the result is stored before it is returned.
        string value = Encoding.UTF8.GetString(StringCache.Data, offset, length);
        // The store is a plain array write with no lock. If two threads miss the same slot at the
        // same moment, both decode and both write. The two strings are equal in content but may be
        // different objects, and later callers see whichever write came last.
        StringCache.CachedStrings[index] = value;
        // Returning the local instead of rereading the slot means this call hands back the string
        // it decoded itself, even if another thread has overwritten the slot in the meantime.
        return value;
      }

      /// <summary>
      /// Slot 0 takes the first 32 bytes of Data, offsets 0 through 31. Its end, 0 + 32 = 32, is
      /// where GetString1's run begins.
      /// </summary>
      public static string GetString0()
      {
        // The null-coalescing operator returns the cached slot when it is set and evaluates
        // DecodeString only otherwise, so a warm slot costs a single array read. The same index,
        // here 0, must appear both in the lookup and in the DecodeString call. If DecodeString
        // throws, nothing is stored, the slot stays null and the next call tries again.
        return StringCache.CachedStrings[0] ?? StringCache.DecodeString(0, 0, 32 /*0x20*/);
      }

      /// <summary>
      /// Offset 32 is slot 0's offset plus its length, 0 + 32. This run spans 65 bytes, 32 through
      /// 96, so slot 2 starts at 97.
      /// </summary>
      public static string GetString1()
      {
        return StringCache.CachedStrings[1] ?? StringCache.DecodeString(1, 32 /*0x20*/, 65);
      }

      /// <summary>
      /// Starts at 97 = 32 + 65 and spans 102 bytes, the longest run in the table, so slot 3 begins
      /// at 199.
      /// </summary>
      public static string GetString2()
      {
        return StringCache.CachedStrings[2] ?? StringCache.DecodeString(2, 97, 102);
      }

      /// <summary>
      /// 199 = 97 + 102. Adding 71 bytes gives 270, the offset GetString4 uses.
      /// </summary>
      public static string GetString3()
      {
        return StringCache.CachedStrings[3] ?? StringCache.DecodeString(3, 199, 71);
      }

      public static string GetString4()
      {
        // 270 + 50 = 320, which is the offset passed by GetString5.
        return StringCache.CachedStrings[4] ?? StringCache.DecodeString(4, 270, 50);
      }

      public static string GetString5()
      {
        return StringCache.CachedStrings[5] ?? StringCache.DecodeString(5, 320, 14);
      }

      /// <summary>
      /// A 21-byte run at 334 (320 + 14), ending just before 355.
      /// </summary>
      public static string GetString6()
      {
        return StringCache.CachedStrings[6] ?? StringCache.DecodeString(6, 334, 21);
      }

      public static string GetString7()
      {
        return StringCache.CachedStrings[7] ?? StringCache.DecodeString(7, 355, 27);
      }

      /// <summary>
      /// 382 = 355 + 27, and 22 bytes bring the next start to 404.
      /// </summary>
      public static string GetString8()
      {
        return StringCache.CachedStrings[8] ?? StringCache.DecodeString(8, 382, 22);
      }

      public static string GetString9()
      {
        return StringCache.CachedStrings[9] ?? StringCache.DecodeString(9, 404, 52);
      }

      public static string GetString10()
      {
        return StringCache.CachedStrings[10] ?? StringCache.DecodeString(10, 456, 67);
      }

      /// <summary>
      /// Slots 11 and 12 both span 64 bytes: 523 + 64 = 587 and 587 + 64 = 651. Matching lengths do
      /// not make the two slices interchangeable, because each getter is tied to its own offset.
      /// </summary>
      public static string GetString11()
      {
        return StringCache.CachedStrings[11] ?? StringCache.DecodeString(11, 523, 64 /*0x40*/);
      }

      public static string GetString12()
      {
        return StringCache.CachedStrings[12] ?? StringCache.DecodeString(12, 587, 64 /*0x40*/);
      }

      public static string GetString13()
      {
        return StringCache.CachedStrings[13] ?? StringCache.DecodeString(13, 651, 33);
      }

      public static string GetString14()
      {
        return StringCache.CachedStrings[14] ?? StringCache.DecodeString(14, 684, 16);
      }

      public static string GetString15()
      {
        return StringCache.CachedStrings[15] ?? StringCache.DecodeString(15, 700, 25);
      }

      public static string GetString16()
      {
        // A 2-byte run at 725 (700 + 25), which decodes to at most two characters. Slot 17 follows
        // at 727.
        return StringCache.CachedStrings[16] ?? StringCache.DecodeString(16, 725, 2);
      }

      public static string GetString17()
      {
        return StringCache.CachedStrings[17] ?? StringCache.DecodeString(17, 727, 44);
      }

      public static string GetString18()
      {
        return StringCache.CachedStrings[18] ?? StringCache.DecodeString(18, 771, 37);
      }

      public static string GetString19()
      {
        // Slots 19 and 20 are short neighbours: 808 + 9 = 817 and 817 + 8 = 825.
        return StringCache.CachedStrings[19] ?? StringCache.DecodeString(19, 808, 9);
      }

      public static string GetString20()
      {
        return StringCache.CachedStrings[20] ?? StringCache.DecodeString(20, 817, 8);
      }

      public static string GetString21()
      {
        return StringCache.CachedStrings[21] ?? StringCache.DecodeString(21, 825, 18);
      }

      public static string GetString22()
      {
        return StringCache.CachedStrings[22] ?? StringCache.DecodeString(22, 843, 26);
      }

      public static string GetString23()
      {
        return StringCache.CachedStrings[23] ?? StringCache.DecodeString(23, 869, 25);
      }

      public static string GetString24()
      {
        // A 4-byte run at 894 (869 + 25); slot 25 starts at 898.
        return StringCache.CachedStrings[24] ?? StringCache.DecodeString(24, 894, 4);
      }

      public static string GetString25()
      {
        return StringCache.CachedStrings[25] ?? StringCache.DecodeString(25, 898, 19);
      }

      public static string GetString26()
      {
        return StringCache.CachedStrings[26] ?? StringCache.DecodeString(26, 917, 39);
      }

      public static string GetString27()
      {
        // A single-byte run at 956 (917 + 39), so this getter returns at most one character. A
        // lone byte of 0x80 or above is not valid UTF-8 on its own and would decode to U+FFFD.
        return StringCache.CachedStrings[27] ?? StringCache.DecodeString(27, 956, 1);
      }

      public static string GetString28()
      {
        // 957 = 956 + 1. This run of 73 bytes is the second longest after slot 2 and ends before
        // 1030.
        return StringCache.CachedStrings[28] ?? StringCache.DecodeString(28, 957, 73);
      }

      public static string GetString29()
      {
        return StringCache.CachedStrings[29] ?? StringCache.DecodeString(29, 1030, 29);
      }

      public static string GetString30()
      {
        return StringCache.CachedStrings[30] ?? StringCache.DecodeString(30, 1059, 4);
      }

      public static string GetString31()
      {
        return StringCache.CachedStrings[31] ?? StringCache.DecodeString(31, 1063, 44);
      }

      public static string GetString32()
      {
        // Slots 32 and 33 are 2 bytes and 1 byte long: 1107 + 2 = 1109 and 1109 + 1 = 1110.
        return StringCache.CachedStrings[32] ?? StringCache.DecodeString(32, 1107, 2);
      }

      public static string GetString33()
      {
        return StringCache.CachedStrings[33] ?? StringCache.DecodeString(33, 1109, 1);
      }

      public static string GetString34()
      {
        return StringCache.CachedStrings[34] ?? StringCache.DecodeString(34, 1110, 9);
      }

      public static string GetString35()
      {
        return StringCache.CachedStrings[35] ?? StringCache.DecodeString(35, 1119, 35);
      }

      public static string GetString36()
      {
        return StringCache.CachedStrings[36] ?? StringCache.DecodeString(36, 1154, 8);
      }

      public static string GetString37()
      {
        return StringCache.CachedStrings[37] ?? StringCache.DecodeString(37, 1162, 54);
      }

      public static string GetString38()
      {
        return StringCache.CachedStrings[38] ?? StringCache.DecodeString(38, 1216, 24);
      }

      public static string GetString39()
      {
        // Slots 39 and 40 both span 2 bytes, at 1240 and 1242. Slot 41 starts at 1244.
        return StringCache.CachedStrings[39] ?? StringCache.DecodeString(39, 1240, 2);
      }

      public static string GetString40()
      {
        return StringCache.CachedStrings[40] ?? StringCache.DecodeString(40, 1242, 2);
      }

      public static string GetString41()
      {
        return StringCache.CachedStrings[41] ?? StringCache.DecodeString(41, 1244, 28);
      }

      public static string GetString42()
      {
        return StringCache.CachedStrings[42] ?? StringCache.DecodeString(42, 1272, 54);
      }

      public static string GetString43()
      {
        return StringCache.CachedStrings[43] ?? StringCache.DecodeString(43, 1326, 33);
      }

      public static string GetString44()
      {
        // 1359 = 1326 + 33, and 42 bytes end this run at 1401, the first offset of the fixed-width
        // block that follows.
        return StringCache.CachedStrings[44] ?? StringCache.DecodeString(44, 1359, 42);
      }

      /// <summary>
      /// From this getter through GetString300, every run is exactly 62 bytes. For 45 ≤ N ≤ 300,
      /// slot N starts at 1401 + 62 × (N − 45). For N = 45 this gives 1401 itself.
      /// </summary>
      public static string GetString45()
      {
        return StringCache.CachedStrings[45] ?? StringCache.DecodeString(45, 1401, 62);
      }

      public static string GetString46()
      {
        return StringCache.CachedStrings[46] ?? StringCache.DecodeString(46, 1463, 62);
      }

      public static string GetString47()
      {
        return StringCache.CachedStrings[47] ?? StringCache.DecodeString(47, 1525, 62);
      }

      public static string GetString48()
      {
        // Check against the formula: 1401 + 62 × (48 − 45) = 1401 + 186 = 1587, the offset used
        // here.
        return StringCache.CachedStrings[48 /*0x30*/] ?? StringCache.DecodeString(48 /*0x30*/, 1587, 62);
      }

      public static string GetString49()
      {
        return StringCache.CachedStrings[49] ?? StringCache.DecodeString(49, 1649, 62);
      }

      public static string GetString50()
      {
        return StringCache.CachedStrings[50] ?? StringCache.DecodeString(50, 1711, 62);
      }

      public static string GetString51()
      {
        return StringCache.CachedStrings[51] ?? StringCache.DecodeString(51, 1773, 62);
      }

      public static string GetString52()
      {
        return StringCache.CachedStrings[52] ?? StringCache.DecodeString(52, 1835, 62);
      }

      public static string GetString53()
      {
        return StringCache.CachedStrings[53] ?? StringCache.DecodeString(53, 1897, 62);
      }

      public static string GetString54()
      {
        return StringCache.CachedStrings[54] ?? StringCache.DecodeString(54, 1959, 62);
      }

      public static string GetString55()
      {
        return StringCache.CachedStrings[55] ?? StringCache.DecodeString(55, 2021, 62);
      }

      public static string GetString56()
      {
        return StringCache.CachedStrings[56] ?? StringCache.DecodeString(56, 2083, 62);
      }

      public static string GetString57()
      {
        return StringCache.CachedStrings[57] ?? StringCache.DecodeString(57, 2145, 62);
      }

      public static string GetString58()
      {
        return StringCache.CachedStrings[58] ?? StringCache.DecodeString(58, 2207, 62);
      }

      public static string GetString59()
      {
        return StringCache.CachedStrings[59] ?? StringCache.DecodeString(59, 2269, 62);
      }

      public static string GetString60()
      {
        return StringCache.CachedStrings[60] ?? StringCache.DecodeString(60, 2331, 62);
      }

      public static string GetString61()
      {
        return StringCache.CachedStrings[61] ?? StringCache.DecodeString(61, 2393, 62);
      }

      public static string GetString62()
      {
        return StringCache.CachedStrings[62] ?? StringCache.DecodeString(62, 2455, 62);
      }

      public static string GetString63()
      {
        // 1401 + 62 × 18 = 2517 for slot 63, and slot 64 below adds one more stride: 2517 + 62 =
        // 2579.
        return StringCache.CachedStrings[63 /*0x3F*/] ?? StringCache.DecodeString(63 /*0x3F*/, 2517, 62);
      }

      public static string GetString64()
      {
        return StringCache.CachedStrings[64 /*0x40*/] ?? StringCache.DecodeString(64 /*0x40*/, 2579, 62);
      }

      public static string GetString65()
      {
        return StringCache.CachedStrings[65] ?? StringCache.DecodeString(65, 2641, 62);
      }

      public static string GetString66()
      {
        return StringCache.CachedStrings[66] ?? StringCache.DecodeString(66, 2703, 62);
      }

      public static string GetString67()
      {
        return StringCache.CachedStrings[67] ?? StringCache.DecodeString(67, 2765, 62);
      }

      public static string GetString68()
      {
        return StringCache.CachedStrings[68] ?? StringCache.DecodeString(68, 2827, 62);
      }

      public static string GetString69()
      {
        return StringCache.CachedStrings[69] ?? StringCache.DecodeString(69, 2889, 62);
      }

      public static string GetString70()
      {
        return StringCache.CachedStrings[70] ?? StringCache.DecodeString(70, 2951, 62);
      }

      public static string GetString71()
      {
        return StringCache.CachedStrings[71] ?? StringCache.DecodeString(71, 3013, 62);
      }

      public static string GetString72()
      {
        return StringCache.CachedStrings[72] ?? StringCache.DecodeString(72, 3075, 62);
      }

      public static string GetString73()
      {
        return StringCache.CachedStrings[73] ?? StringCache.DecodeString(73, 3137, 62);
      }

      public static string GetString74()
      {
        return StringCache.CachedStrings[74] ?? StringCache.DecodeString(74, 3199, 62);
      }

      public static string GetString75()
      {
        return StringCache.CachedStrings[75] ?? StringCache.DecodeString(75, 3261, 62);
      }

      public static string GetString76()
      {
        return StringCache.CachedStrings[76] ?? StringCache.DecodeString(76, 3323, 62);
      }

      public static string GetString77()
      {
        return StringCache.CachedStrings[77] ?? StringCache.DecodeString(77, 3385, 62);
      }

      public static string GetString78()
      {
        return StringCache.CachedStrings[78] ?? StringCache.DecodeString(78, 3447, 62);
      }

      public static string GetString79()
      {
        return StringCache.CachedStrings[79] ?? StringCache.DecodeString(79, 3509, 62);
      }

      public static string GetString80()
      {
        return StringCache.CachedStrings[80] ?? StringCache.DecodeString(80, 3571, 62);
      }

      public static string GetString81()
      {
        return StringCache.CachedStrings[81] ?? StringCache.DecodeString(81, 3633, 62);
      }

      public static string GetString82()
      {
        return StringCache.CachedStrings[82] ?? StringCache.DecodeString(82, 3695, 62);
      }

      public static string GetString83()
      {
        return StringCache.CachedStrings[83] ?? StringCache.DecodeString(83, 3757, 62);
      }

      public static string GetString84()
      {
        return StringCache.CachedStrings[84] ?? StringCache.DecodeString(84, 3819, 62);
      }

      public static string GetString85()
      {
        return StringCache.CachedStrings[85] ?? StringCache.DecodeString(85, 3881, 62);
      }

      public static string GetString86()
      {
        return StringCache.CachedStrings[86] ?? StringCache.DecodeString(86, 3943, 62);
      }

      public static string GetString87()
      {
        return StringCache.CachedStrings[87] ?? StringCache.DecodeString(87, 4005, 62);
      }

      public static string GetString88()
      {
        return StringCache.CachedStrings[88] ?? StringCache.DecodeString(88, 4067, 62);
      }

      public static string GetString89()
      {
        return StringCache.CachedStrings[89] ?? StringCache.DecodeString(89, 4129, 62);
      }

      public static string GetString90()
      {
        return StringCache.CachedStrings[90] ?? StringCache.DecodeString(90, 4191, 62);
      }

      public static string GetString91()
      {
        return StringCache.CachedStrings[91] ?? StringCache.DecodeString(91, 4253, 62);
      }

      public static string GetString92()
      {
        return StringCache.CachedStrings[92] ?? StringCache.DecodeString(92, 4315, 62);
      }

      public static string GetString93()
      {
        return StringCache.CachedStrings[93] ?? StringCache.DecodeString(93, 4377, 62);
      }

      public static string GetString94()
      {
        return StringCache.CachedStrings[94] ?? StringCache.DecodeString(94, 4439, 62);
      }

      public static string GetString95()
      {
        return StringCache.CachedStrings[95] ?? StringCache.DecodeString(95, 4501, 62);
      }

      public static string GetString96()
      {
        return StringCache.CachedStrings[96] ?? StringCache.DecodeString(96, 4563, 62);
      }

      public static string GetString97()
      {
        return StringCache.CachedStrings[97] ?? StringCache.DecodeString(97, 4625, 62);
      }

      public static string GetString98()
      {
        return StringCache.CachedStrings[98] ?? StringCache.DecodeString(98, 4687, 62);
      }

      public static string GetString99()
      {
        return StringCache.CachedStrings[99] ?? StringCache.DecodeString(99, 4749, 62);
      }

      public static string GetString100()
      {
        // 1401 + 62 × 55 = 1401 + 3410 = 4811, matching this offset. Changing the length of any
        // earlier run would shift this value and every offset after it.
        return StringCache.CachedStrings[100] ?? StringCache.DecodeString(100, 4811, 62);
      }

      public static string GetString101()
      {
        return StringCache.CachedStrings[101] ?? StringCache.DecodeString(101, 4873, 62);
      }

      public static string GetString102()
      {
        return StringCache.CachedStrings[102] ?? StringCache.DecodeString(102, 4935, 62);
      }

      public static string GetString103()
      {
        return StringCache.CachedStrings[103] ?? StringCache.DecodeString(103, 4997, 62);
      }

      public static string GetString104()
      {
        return StringCache.CachedStrings[104] ?? StringCache.DecodeString(104, 5059, 62);
      }

      public static string GetString105()
      {
        return StringCache.CachedStrings[105] ?? StringCache.DecodeString(105, 5121, 62);
      }

      public static string GetString106()
      {
        return StringCache.CachedStrings[106] ?? StringCache.DecodeString(106, 5183, 62);
      }

      public static string GetString107()
      {
        return StringCache.CachedStrings[107] ?? StringCache.DecodeString(107, 5245, 62);
      }

      public static string GetString108()
      {
        return StringCache.CachedStrings[108] ?? StringCache.DecodeString(108, 5307, 62);
      }

      public static string GetString109()
      {
        return StringCache.CachedStrings[109] ?? StringCache.DecodeString(109, 5369, 62);
      }

      public static string GetString110()
      {
        return StringCache.CachedStrings[110] ?? StringCache.DecodeString(110, 5431, 62);
      }

      public static string GetString111()
      {
        return StringCache.CachedStrings[111] ?? StringCache.DecodeString(111, 5493, 62);
      }

      public static string GetString112()
      {
        return StringCache.CachedStrings[112] ?? StringCache.DecodeString(112, 5555, 62);
      }

      public static string GetString113()
      {
        return StringCache.CachedStrings[113] ?? StringCache.DecodeString(113, 5617, 62);
      }

      public static string GetString114()
      {
        return StringCache.CachedStrings[114] ?? StringCache.DecodeString(114, 5679, 62);
      }

      public static string GetString115()
      {
        return StringCache.CachedStrings[115] ?? StringCache.DecodeString(115, 5741, 62);
      }

      public static string GetString116()
      {
        return StringCache.CachedStrings[116] ?? StringCache.DecodeString(116, 5803, 62);
      }

      public static string GetString117()
      {
        return StringCache.CachedStrings[117] ?? StringCache.DecodeString(117, 5865, 62);
      }

      public static string GetString118()
      {
        return StringCache.CachedStrings[118] ?? StringCache.DecodeString(118, 5927, 62);
      }

      public static string GetString119()
      {
        return StringCache.CachedStrings[119] ?? StringCache.DecodeString(119, 5989, 62);
      }

      public static string GetString120()
      {
        return StringCache.CachedStrings[120] ?? StringCache.DecodeString(120, 6051, 62);
      }

      public static string GetString121()
      {
        return StringCache.CachedStrings[121] ?? StringCache.DecodeString(121, 6113, 62);
      }

      public static string GetString122()
      {
        return StringCache.CachedStrings[122] ?? StringCache.DecodeString(122, 6175, 62);
      }

      public static string GetString123()
      {
        return StringCache.CachedStrings[123] ?? StringCache.DecodeString(123, 6237, 62);
      }

      public static string GetString124()
      {
        return StringCache.CachedStrings[124] ?? StringCache.DecodeString(124, 6299, 62);
      }

      public static string GetString125()
      {
        return StringCache.CachedStrings[125] ?? StringCache.DecodeString(125, 6361, 62);
      }

      public static string GetString126()
      {
        return StringCache.CachedStrings[126] ?? StringCache.DecodeString(126, 6423, 62);
      }

      public static string GetString127()
      {
        return StringCache.CachedStrings[127] ?? StringCache.DecodeString(127, 6485, 62);
      }

      public static string GetString128()
      {
        // 1401 + 62 × 83 = 1401 + 5146 = 6547, the offset passed here.
        return StringCache.CachedStrings[128 /*0x80*/] ?? StringCache.DecodeString(128 /*0x80*/, 6547, 62);
      }

      public static string GetString129()
      {
        return StringCache.CachedStrings[129] ?? StringCache.DecodeString(129, 6609, 62);
      }

      public static string GetString130()
      {
        return StringCache.CachedStrings[130] ?? StringCache.DecodeString(130, 6671, 62);
      }

      public static string GetString131()
      {
        return StringCache.CachedStrings[131] ?? StringCache.DecodeString(131, 6733, 62);
      }

      public static string GetString132()
      {
        return StringCache.CachedStrings[132] ?? StringCache.DecodeString(132, 6795, 62);
      }

      public static string GetString133()
      {
        return StringCache.CachedStrings[133] ?? StringCache.DecodeString(133, 6857, 62);
      }

      public static string GetString134()
      {
        return StringCache.CachedStrings[134] ?? StringCache.DecodeString(134, 6919, 62);
      }

      public static string GetString135()
      {
        return StringCache.CachedStrings[135] ?? StringCache.DecodeString(135, 6981, 62);
      }

      public static string GetString136()
      {
        return StringCache.CachedStrings[136] ?? StringCache.DecodeString(136, 7043, 62);
      }

      public static string GetString137()
      {
        return StringCache.CachedStrings[137] ?? StringCache.DecodeString(137, 7105, 62);
      }

      public static string GetString138()
      {
        return StringCache.CachedStrings[138] ?? StringCache.DecodeString(138, 7167, 62);
      }

      public static string GetString139()
      {
        return StringCache.CachedStrings[139] ?? StringCache.DecodeString(139, 7229, 62);
      }

      public static string GetString140()
      {
        return StringCache.CachedStrings[140] ?? StringCache.DecodeString(140, 7291, 62);
      }

      public static string GetString141()
      {
        return StringCache.CachedStrings[141] ?? StringCache.DecodeString(141, 7353, 62);
      }

      public static string GetString142()
      {
        return StringCache.CachedStrings[142] ?? StringCache.DecodeString(142, 7415, 62);
      }

      public static string GetString143()
      {
        return StringCache.CachedStrings[143] ?? StringCache.DecodeString(143, 7477, 62);
      }

      public static string GetString144()
      {
        return StringCache.CachedStrings[144] ?? StringCache.DecodeString(144, 7539, 62);
      }

      public static string GetString145()
      {
        return StringCache.CachedStrings[145] ?? StringCache.DecodeString(145, 7601, 62);
      }

      public static string GetString146()
      {
        return StringCache.CachedStrings[146] ?? StringCache.DecodeString(146, 7663, 62);
      }

      public static string GetString147()
      {
        return StringCache.CachedStrings[147] ?? StringCache.DecodeString(147, 7725, 62);
      }

      public static string GetString148()
      {
        return StringCache.CachedStrings[148] ?? StringCache.DecodeString(148, 7787, 62);
      }

      public static string GetString149()
      {
        return StringCache.CachedStrings[149] ?? StringCache.DecodeString(149, 7849, 62);
      }

      public static string GetString150()
      {
        // 1401 + 62 × 105 = 1401 + 6510 = 7911, matching this getter's offset.
        return StringCache.CachedStrings[150] ?? StringCache.DecodeString(150, 7911, 62);
      }

      public static string GetString151()
      {
        return StringCache.CachedStrings[151] ?? StringCache.DecodeString(151, 7973, 62);
      }

      public static string GetString152()
      {
        return StringCache.CachedStrings[152] ?? StringCache.DecodeString(152, 8035, 62);
      }

      public static string GetString153()
      {
        return StringCache.CachedStrings[153] ?? StringCache.DecodeString(153, 8097, 62);
      }

      public static string GetString154()
      {
        return StringCache.CachedStrings[154] ?? StringCache.DecodeString(154, 8159, 62);
      }

      public static string GetString155()
      {
        return StringCache.CachedStrings[155] ?? StringCache.DecodeString(155, 8221, 62);
      }

      public static string GetString156()
      {
        return StringCache.CachedStrings[156] ?? StringCache.DecodeString(156, 8283, 62);
      }

      public static string GetString157()
      {
        return StringCache.CachedStrings[157] ?? StringCache.DecodeString(157, 8345, 62);
      }

      public static string GetString158()
      {
        return StringCache.CachedStrings[158] ?? StringCache.DecodeString(158, 8407, 62);
      }

      public static string GetString159()
      {
        return StringCache.CachedStrings[159] ?? StringCache.DecodeString(159, 8469, 62);
      }

      public static string GetString160()
      {
        // 1401 + 62 × 115 = 1401 + 7130 = 8531 for index 160.
        return StringCache.CachedStrings[160 /*0xA0*/] ?? StringCache.DecodeString(160 /*0xA0*/, 8531, 62);
      }

      public static string GetString161()
      {
        return StringCache.CachedStrings[161] ?? StringCache.DecodeString(161, 8593, 62);
      }

      public static string GetString162()
      {
        return StringCache.CachedStrings[162] ?? StringCache.DecodeString(162, 8655, 62);
      }

      public static string GetString163()
      {
        return StringCache.CachedStrings[163] ?? StringCache.DecodeString(163, 8717, 62);
      }

      public static string GetString164()
      {
        return StringCache.CachedStrings[164] ?? StringCache.DecodeString(164, 8779, 62);
      }

      public static string GetString165()
      {
        return StringCache.CachedStrings[165] ?? StringCache.DecodeString(165, 8841, 62);
      }

      public static string GetString166()
      {
        return StringCache.CachedStrings[166] ?? StringCache.DecodeString(166, 8903, 62);
      }

      public static string GetString167()
      {
        return StringCache.CachedStrings[167] ?? StringCache.DecodeString(167, 8965, 62);
      }

      public static string GetString168()
      {
        return StringCache.CachedStrings[168] ?? StringCache.DecodeString(168, 9027, 62);
      }

      public static string GetString169()
      {
        return StringCache.CachedStrings[169] ?? StringCache.DecodeString(169, 9089, 62);
      }

      public static string GetString170()
      {
        return StringCache.CachedStrings[170] ?? StringCache.DecodeString(170, 9151, 62);
      }

      public static string GetString171()
      {
        return StringCache.CachedStrings[171] ?? StringCache.DecodeString(171, 9213, 62);
      }

      public static string GetString172()
      {
        return StringCache.CachedStrings[172] ?? StringCache.DecodeString(172, 9275, 62);
      }

      public static string GetString173()
      {
        return StringCache.CachedStrings[173] ?? StringCache.DecodeString(173, 9337, 62);
      }

      public static string GetString174()
      {
        return StringCache.CachedStrings[174] ?? StringCache.DecodeString(174, 9399, 62);
      }

      public static string GetString175()
      {
        return StringCache.CachedStrings[175] ?? StringCache.DecodeString(175, 9461, 62);
      }

      public static string GetString176()
      {
        return StringCache.CachedStrings[176] ?? StringCache.DecodeString(176, 9523, 62);
      }

      public static string GetString177()
      {
        return StringCache.CachedStrings[177] ?? StringCache.DecodeString(177, 9585, 62);
      }

      public static string GetString178()
      {
        return StringCache.CachedStrings[178] ?? StringCache.DecodeString(178, 9647, 62);
      }

      public static string GetString179()
      {
        return StringCache.CachedStrings[179] ?? StringCache.DecodeString(179, 9709, 62);
      }

      public static string GetString180()
      {
        return StringCache.CachedStrings[180] ?? StringCache.DecodeString(180, 9771, 62);
      }

      public static string GetString181()
      {
        return StringCache.CachedStrings[181] ?? StringCache.DecodeString(181, 9833, 62);
      }

      public static string GetString182()
      {
        return StringCache.CachedStrings[182] ?? StringCache.DecodeString(182, 9895, 62);
      }

      public static string GetString183()
      {
        return StringCache.CachedStrings[183] ?? StringCache.DecodeString(183, 9957, 62);
      }

      public static string GetString184()
      {
        return StringCache.CachedStrings[184] ?? StringCache.DecodeString(184, 10019, 62);
      }

      public static string GetString185()
      {
        return StringCache.CachedStrings[185] ?? StringCache.DecodeString(185, 10081, 62);
      }

      public static string GetString186()
      {
        return StringCache.CachedStrings[186] ?? StringCache.DecodeString(186, 10143, 62);
      }

      public static string GetString187()
      {
        return StringCache.CachedStrings[187] ?? StringCache.DecodeString(187, 10205, 62);
      }

      public static string GetString188()
      {
        return StringCache.CachedStrings[188] ?? StringCache.DecodeString(188, 10267, 62);
      }

      public static string GetString189()
      {
        return StringCache.CachedStrings[189] ?? StringCache.DecodeString(189, 10329, 62);
      }

      public static string GetString190()
      {
        return StringCache.CachedStrings[190] ?? StringCache.DecodeString(190, 10391, 62);
      }

      public static string GetString191()
      {
        return StringCache.CachedStrings[191] ?? StringCache.DecodeString(191, 10453, 62);
      }

      public static string GetString192()
      {
        return StringCache.CachedStrings[192] ?? StringCache.DecodeString(192, 10515, 62);
      }

      public static string GetString193()
      {
        return StringCache.CachedStrings[193] ?? StringCache.DecodeString(193, 10577, 62);
      }

      public static string GetString194()
      {
        return StringCache.CachedStrings[194] ?? StringCache.DecodeString(194, 10639, 62);
      }

      public static string GetString195()
      {
        return StringCache.CachedStrings[195] ?? StringCache.DecodeString(195, 10701, 62);
      }

      public static string GetString196()
      {
        return StringCache.CachedStrings[196] ?? StringCache.DecodeString(196, 10763, 62);
      }

      public static string GetString197()
      {
        return StringCache.CachedStrings[197] ?? StringCache.DecodeString(197, 10825, 62);
      }

      public static string GetString198()
      {
        return StringCache.CachedStrings[198] ?? StringCache.DecodeString(198, 10887, 62);
      }

      public static string GetString199()
      {
        return StringCache.CachedStrings[199] ?? StringCache.DecodeString(199, 10949, 62);
      }

      public static string GetString200()
      {
        // 1401 + 62 × 155 = 1401 + 9610 = 11011, the offset used for slot 200.
        return StringCache.CachedStrings[200] ?? StringCache.DecodeString(200, 11011, 62);
      }

      public static string GetString201()
      {
        return StringCache.CachedStrings[201] ?? StringCache.DecodeString(201, 11073, 62);
      }

      public static string GetString202()
      {
        return StringCache.CachedStrings[202] ?? StringCache.DecodeString(202, 11135, 62);
      }

      public static string GetString203()
      {
        return StringCache.CachedStrings[203] ?? StringCache.DecodeString(203, 11197, 62);
      }

      public static string GetString204()
      {
        return StringCache.CachedStrings[204] ?? StringCache.DecodeString(204, 11259, 62);
      }

      public static string GetString205()
      {
        return StringCache.CachedStrings[205] ?? StringCache.DecodeString(205, 11321, 62);
      }

      public static string GetString206()
      {
        return StringCache.CachedStrings[206] ?? StringCache.DecodeString(206, 11383, 62);
      }

      public static string GetString207()
      {
        return StringCache.CachedStrings[207] ?? StringCache.DecodeString(207, 11445, 62);
      }

      public static string GetString208()
      {
        return StringCache.CachedStrings[208] ?? StringCache.DecodeString(208, 11507, 62);
      }

      public static string GetString209()
      {
        return StringCache.CachedStrings[209] ?? StringCache.DecodeString(209, 11569, 62);
      }

      public static string GetString210()
      {
        return StringCache.CachedStrings[210] ?? StringCache.DecodeString(210, 11631, 62);
      }

      public static string GetString211()
      {
        return StringCache.CachedStrings[211] ?? StringCache.DecodeString(211, 11693, 62);
      }

      public static string GetString212()
      {
        return StringCache.CachedStrings[212] ?? StringCache.DecodeString(212, 11755, 62);
      }

      public static string GetString213()
      {
        return StringCache.CachedStrings[213] ?? StringCache.DecodeString(213, 11817, 62);
      }

      public static string GetString214()
      {
        return StringCache.CachedStrings[214] ?? StringCache.DecodeString(214, 11879, 62);
      }

      public static string GetString215()
      {
        return StringCache.CachedStrings[215] ?? StringCache.DecodeString(215, 11941, 62);
      }

      public static string GetString216()
      {
        return StringCache.CachedStrings[216] ?? StringCache.DecodeString(216, 12003, 62);
      }

      public static string GetString217()
      {
        return StringCache.CachedStrings[217] ?? StringCache.DecodeString(217, 12065, 62);
      }

      public static string GetString218()
      {
        return StringCache.CachedStrings[218] ?? StringCache.DecodeString(218, 12127, 62);
      }

      public static string GetString219()
      {
        return StringCache.CachedStrings[219] ?? StringCache.DecodeString(219, 12189, 62);
      }

      public static string GetString220()
      {
        return StringCache.CachedStrings[220] ?? StringCache.DecodeString(220, 12251, 62);
      }

      public static string GetString221()
      {
        return StringCache.CachedStrings[221] ?? StringCache.DecodeString(221, 12313, 62);
      }

      public static string GetString222()
      {
        return StringCache.CachedStrings[222] ?? StringCache.DecodeString(222, 12375, 62);
      }

      public static string GetString223()
      {
        return StringCache.CachedStrings[223] ?? StringCache.DecodeString(223, 12437, 62);
      }

      public static string GetString224()
      {
        return StringCache.CachedStrings[224] ?? StringCache.DecodeString(224, 12499, 62);
      }

      public static string GetString225()
      {
        return StringCache.CachedStrings[225] ?? StringCache.DecodeString(225, 12561, 62);
      }

      public static string GetString226()
      {
        return StringCache.CachedStrings[226] ?? StringCache.DecodeString(226, 12623, 62);
      }

      public static string GetString227()
      {
        return StringCache.CachedStrings[227] ?? StringCache.DecodeString(227, 12685, 62);
      }

      public static string GetString228()
      {
        return StringCache.CachedStrings[228] ?? StringCache.DecodeString(228, 12747, 62);
      }

      public static string GetString229()
      {
        return StringCache.CachedStrings[229] ?? StringCache.DecodeString(229, 12809, 62);
      }

      public static string GetString230()
      {
        return StringCache.CachedStrings[230] ?? StringCache.DecodeString(230, 12871, 62);
      }

      public static string GetString231()
      {
        return StringCache.CachedStrings[231] ?? StringCache.DecodeString(231, 12933, 62);
      }

      public static string GetString232()
      {
        return StringCache.CachedStrings[232] ?? StringCache.DecodeString(232, 12995, 62);
      }

      public static string GetString233()
      {
        return StringCache.CachedStrings[233] ?? StringCache.DecodeString(233, 13057, 62);
      }

      public static string GetString234()
      {
        return StringCache.CachedStrings[234] ?? StringCache.DecodeString(234, 13119, 62);
      }

      public static string GetString235()
      {
        return StringCache.CachedStrings[235] ?? StringCache.DecodeString(235, 13181, 62);
      }

      public static string GetString236()
      {
        return StringCache.CachedStrings[236] ?? StringCache.DecodeString(236, 13243, 62);
      }

      public static string GetString237()
      {
        return StringCache.CachedStrings[237] ?? StringCache.DecodeString(237, 13305, 62);
      }

      public static string GetString238()
      {
        return StringCache.CachedStrings[238] ?? StringCache.DecodeString(238, 13367, 62);
      }

      public static string GetString239()
      {
        return StringCache.CachedStrings[239] ?? StringCache.DecodeString(239, 13429, 62);
      }

      public static string GetString240()
      {
        return StringCache.CachedStrings[240] ?? StringCache.DecodeString(240, 13491, 62);
      }

      public static string GetString241()
      {
        return StringCache.CachedStrings[241] ?? StringCache.DecodeString(241, 13553, 62);
      }

      public static string GetString242()
      {
        return StringCache.CachedStrings[242] ?? StringCache.DecodeString(242, 13615, 62);
      }

      public static string GetString243()
      {
        return StringCache.CachedStrings[243] ?? StringCache.DecodeString(243, 13677, 62);
      }

      public static string GetString244()
      {
        return StringCache.CachedStrings[244] ?? StringCache.DecodeString(244, 13739, 62);
      }

      public static string GetString245()
      {
        return StringCache.CachedStrings[245] ?? StringCache.DecodeString(245, 13801, 62);
      }

      public static string GetString246()
      {
        return StringCache.CachedStrings[246] ?? StringCache.DecodeString(246, 13863, 62);
      }

      public static string GetString247()
      {
        return StringCache.CachedStrings[247] ?? StringCache.DecodeString(247, 13925, 62);
      }

      public static string GetString248()
      {
        return StringCache.CachedStrings[248] ?? StringCache.DecodeString(248, 13987, 62);
      }

      public static string GetString249()
      {
        return StringCache.CachedStrings[249] ?? StringCache.DecodeString(249, 14049, 62);
      }

      public static string GetString250()
      {
        // 1401 + 62 × 205 = 1401 + 12710 = 14111 for slot 250.
        return StringCache.CachedStrings[250] ?? StringCache.DecodeString(250, 14111, 62);
      }

      public static string GetString251()
      {
        return StringCache.CachedStrings[251] ?? StringCache.DecodeString(251, 14173, 62);
      }

      public static string GetString252()
      {
        return StringCache.CachedStrings[252] ?? StringCache.DecodeString(252, 14235, 62);
      }

      public static string GetString253()
      {
        return StringCache.CachedStrings[253] ?? StringCache.DecodeString(253, 14297, 62);
      }

      public static string GetString254()
      {
        return StringCache.CachedStrings[254] ?? StringCache.DecodeString(254, 14359, 62);
      }

      public static string GetString255()
      {
        // byte.MaxValue is the constant 255, so this is an ordinary int index into the array. The
        // formula gives 1401 + 62 × 210 = 14421, which matches the offset.
        return StringCache.CachedStrings[byte.MaxValue] ?? StringCache.DecodeString(byte.MaxValue, 14421, 62);
      }

      public static string GetString256()
      {
        // Index 256 needs the array to have at least 257 elements. Its offset is 14421 + 62 =
        // 14483.
        return StringCache.CachedStrings[256] ?? StringCache.DecodeString(256, 14483, 62);
      }

      public static string GetString257()
      {
        return StringCache.CachedStrings[257] ?? StringCache.DecodeString(257, 14545, 62);
      }

      public static string GetString258()
      {
        return StringCache.CachedStrings[258] ?? StringCache.DecodeString(258, 14607, 62);
      }

      public static string GetString259()
      {
        return StringCache.CachedStrings[259] ?? StringCache.DecodeString(259, 14669, 62);
      }

      public static string GetString260()
      {
        return StringCache.CachedStrings[260] ?? StringCache.DecodeString(260, 14731, 62);
      }

      public static string GetString261()
      {
        return StringCache.CachedStrings[261] ?? StringCache.DecodeString(261, 14793, 62);
      }

      public static string GetString262()
      {
        return StringCache.CachedStrings[262] ?? StringCache.DecodeString(262, 14855, 62);
      }

      public static string GetString263()
      {
        return StringCache.CachedStrings[263] ?? StringCache.DecodeString(263, 14917, 62);
      }

      public static string GetString264()
      {
        return StringCache.CachedStrings[264] ?? StringCache.DecodeString(264, 14979, 62);
      }

      public static string GetString265()
      {
        return StringCache.CachedStrings[265] ?? StringCache.DecodeString(265, 15041, 62);
      }

      public static string GetString266()
      {
        return StringCache.CachedStrings[266] ?? StringCache.DecodeString(266, 15103, 62);
      }

      public static string GetString267()
      {
        return StringCache.CachedStrings[267] ?? StringCache.DecodeString(267, 15165, 62);
      }

      public static string GetString268()
      {
        return StringCache.CachedStrings[268] ?? StringCache.DecodeString(268, 15227, 62);
      }

      public static string GetString269()
      {
        return StringCache.CachedStrings[269] ?? StringCache.DecodeString(269, 15289, 62);
      }

      public static string GetString270()
      {
        return StringCache.CachedStrings[270] ?? StringCache.DecodeString(270, 15351, 62);
      }

      public static string GetString271()
      {
        return StringCache.CachedStrings[271] ?? StringCache.DecodeString(271, 15413, 62);
      }

      public static string GetString272()
      {
        return StringCache.CachedStrings[272] ?? StringCache.DecodeString(272, 15475, 62);
      }

      public static string GetString273()
      {
        return StringCache.CachedStrings[273] ?? StringCache.DecodeString(273, 15537, 62);
      }

      public static string GetString274()
      {
        return StringCache.CachedStrings[274] ?? StringCache.DecodeString(274, 15599, 62);
      }

      public static string GetString275()
      {
        return StringCache.CachedStrings[275] ?? StringCache.DecodeString(275, 15661, 62);
      }

      public static string GetString276()
      {
        return StringCache.CachedStrings[276] ?? StringCache.DecodeString(276, 15723, 62);
      }

      public static string GetString277()
      {
        return StringCache.CachedStrings[277] ?? StringCache.DecodeString(277, 15785, 62);
      }

      public static string GetString278()
      {
        return StringCache.CachedStrings[278] ?? StringCache.DecodeString(278, 15847, 62);
      }

      public static string GetString279()
      {
        return StringCache.CachedStrings[279] ?? StringCache.DecodeString(279, 15909, 62);
      }

      public static string GetString280()
      {
        return StringCache.CachedStrings[280] ?? StringCache.DecodeString(280, 15971, 62);
      }

      public static string GetString281()
      {
        return StringCache.CachedStrings[281] ?? StringCache.DecodeString(281, 16033, 62);
      }

      public static string GetString282()
      {
        return StringCache.CachedStrings[282] ?? StringCache.DecodeString(282, 16095, 62);
      }

      public static string GetString283()
      {
        return StringCache.CachedStrings[283] ?? StringCache.DecodeString(283, 16157, 62);
      }

      public static string GetString284()
      {
        return StringCache.CachedStrings[284] ?? StringCache.DecodeString(284, 16219, 62);
      }

      public static string GetString285()
      {
        return StringCache.CachedStrings[285] ?? StringCache.DecodeString(285, 16281, 62);
      }

      public static string GetString286()
      {
        return StringCache.CachedStrings[286] ?? StringCache.DecodeString(286, 16343, 62);
      }

      public static string GetString287()
      {
        return StringCache.CachedStrings[287] ?? StringCache.DecodeString(287, 16405, 62);
      }

      public static string GetString288()
      {
        return StringCache.CachedStrings[288] ?? StringCache.DecodeString(288, 16467, 62);
      }

      public static string GetString289()
      {
        return StringCache.CachedStrings[289] ?? StringCache.DecodeString(289, 16529, 62);
      }

      public static string GetString290()
      {
        return StringCache.CachedStrings[290] ?? StringCache.DecodeString(290, 16591, 62);
      }

      public static string GetString291()
      {
        return StringCache.CachedStrings[291] ?? StringCache.DecodeString(291, 16653, 62);
      }

      public static string GetString292()
      {
        return StringCache.CachedStrings[292] ?? StringCache.DecodeString(292, 16715, 62);
      }

      public static string GetString293()
      {
        return StringCache.CachedStrings[293] ?? StringCache.DecodeString(293, 16777, 62);
      }

      public static string GetString294()
      {
        return StringCache.CachedStrings[294] ?? StringCache.DecodeString(294, 16839, 62);
      }

      public static string GetString295()
      {
        return StringCache.CachedStrings[295] ?? StringCache.DecodeString(295, 16901, 62);
      }

      public static string GetString296()
      {
        return StringCache.CachedStrings[296] ?? StringCache.DecodeString(296, 16963, 62);
      }

      public static string GetString297()
      {
        return StringCache.CachedStrings[297] ?? StringCache.DecodeString(297, 17025, 62);
      }

      public static string GetString298()
      {
        return StringCache.CachedStrings[298] ?? StringCache.DecodeString(298, 17087, 62);
      }

      public static string GetString299()
      {
        return StringCache.CachedStrings[299] ?? StringCache.DecodeString(299, 17149, 62);
      }

      public static string GetString300()
      {
        // The last 62-byte run: 1401 + 62 × 255 = 17211. It ends at 17211 + 62 = 17273.
        return StringCache.CachedStrings[300] ?? StringCache.DecodeString(300, 17211, 62);
      }

      public static string GetString301()
      {
        // The fixed stride stops here. This run starts at 17273 but is only 9 bytes long, so from
        // this getter on the formula no longer applies and each offset is again the running sum of
        // the lengths before it.
        return StringCache.CachedStrings[301] ?? StringCache.DecodeString(301, 17273, 9);
      }

      public static string GetString302()
      {
        return StringCache.CachedStrings[302] ?? StringCache.DecodeString(302, 17282, 12);
      }

      public static string GetString303()
      {
        // 17294 = 17282 + 12. This run spans 54 bytes, ending before 17348.
        return StringCache.CachedStrings[303] ?? StringCache.DecodeString(303, 17294, 54);
      }

      public static string GetString304()
      {
        // A 2-byte run at 17348; slot 305 follows at 17350.
        return StringCache.CachedStrings[304] ?? StringCache.DecodeString(304, 17348, 2);
      }

      public static string GetString305()
      {
        return StringCache.CachedStrings[305] ?? StringCache.DecodeString(305, 17350, 20);
      }

      public static string GetString306()
      {
        return StringCache.CachedStrings[306] ?? StringCache.DecodeString(306, 17370, 16);
      }

      public static string GetString307()
      {
        return StringCache.CachedStrings[307] ?? StringCache.DecodeString(307, 17386, 20);
      }

      public static string GetString308()
      {
        return StringCache.CachedStrings[308] ?? StringCache.DecodeString(308, 17406, 13);
      }

      public static string GetString309()
      {
        return StringCache.CachedStrings[309] ?? StringCache.DecodeString(309, 17419, 13);
      }

      public static string GetString310()
      {
        // 17432 = 17419 + 13, and 23 bytes bring the next start to 17455.
        return StringCache.CachedStrings[310] ?? StringCache.DecodeString(310, 17432, 23);
      }

      public static string GetString311()
      {
        return StringCache.CachedStrings[311] ?? StringCache.DecodeString(311, 17455, 13);
      }

      public static string GetString312()
      {
        return StringCache.CachedStrings[312] ?? StringCache.DecodeString(312, 17468, 24);
      }

      public static string GetString313()
      {
        return StringCache.CachedStrings[313] ?? StringCache.DecodeString(313, 17492, 22);
      }

      public static string GetString314()
      {
        return StringCache.CachedStrings[314] ?? StringCache.DecodeString(314, 17514, 15);
      }

      public static string GetString315()
      {
        return StringCache.CachedStrings[315] ?? StringCache.DecodeString(315, 17529, 16);
      }

      public static string GetString316()
      {
        return StringCache.CachedStrings[316] ?? StringCache.DecodeString(316, 17545, 16);
      }

      public static string GetString317()
      {
        return StringCache.CachedStrings[317] ?? StringCache.DecodeString(317, 17561, 14);
      }

      public static string GetString318()
      {
        return StringCache.CachedStrings[318] ?? StringCache.DecodeString(318, 17575, 19);
      }

      public static string GetString319()
      {
        // 17594 = 17575 + 19. This 29-byte run ends before 17623.
        return StringCache.CachedStrings[319] ?? StringCache.DecodeString(319, 17594, 29);
      }

      public static string GetString320()
      {
        return StringCache.CachedStrings[320] ?? StringCache.DecodeString(320, 17623, 13);
      }

      public static string GetString321()
      {
        return StringCache.CachedStrings[321] ?? StringCache.DecodeString(321, 17636, 21);
      }

      public static string GetString322()
      {
        return StringCache.CachedStrings[322] ?? StringCache.DecodeString(322, 17657, 14);
      }

      public static string GetString323()
      {
        return StringCache.CachedStrings[323] ?? StringCache.DecodeString(323, 17671, 16);
      }

      public static string GetString324()
      {
        return StringCache.CachedStrings[324] ?? StringCache.DecodeString(324, 17687, 20);
      }

      public static string GetString325()
      {
        return StringCache.CachedStrings[325] ?? StringCache.DecodeString(325, 17707, 13);
      }

      public static string GetString326()
      {
        return StringCache.CachedStrings[326] ?? StringCache.DecodeString(326, 17720, 16);
      }

      public static string GetString327()
      {
        return StringCache.CachedStrings[327] ?? StringCache.DecodeString(327, 17736, 19);
      }

      public static string GetString328()
      {
        return StringCache.CachedStrings[328] ?? StringCache.DecodeString(328, 17755, 15);
      }

      public static string GetString329()
      {
        return StringCache.CachedStrings[329] ?? StringCache.DecodeString(329, 17770, 14);
      }

      public static string GetString330()
      {
        return StringCache.CachedStrings[330] ?? StringCache.DecodeString(330, 17784, 16);
      }

      public static string GetString331()
      {
        return StringCache.CachedStrings[331] ?? StringCache.DecodeString(331, 17800, 14);
      }

      public static string GetString332()
      {
        return StringCache.CachedStrings[332] ?? StringCache.DecodeString(332, 17814, 13);
      }

      public static string GetString333()
      {
        return StringCache.CachedStrings[333] ?? StringCache.DecodeString(333, 17827, 17);
      }

      public static string GetString334()
      {
        // 17844 = 17827 + 17. A 10-byte run, so slot 335 starts at 17854.
        return StringCache.CachedStrings[334] ?? StringCache.DecodeString(334, 17844, 10);
      }

      public static string GetString335()
      {
        return StringCache.CachedStrings[335] ?? StringCache.DecodeString(335, 17854, 16);
      }

      public static string GetString336()
      {
        return StringCache.CachedStrings[336] ?? StringCache.DecodeString(336, 17870, 15);
      }

      public static string GetString337()
      {
        return StringCache.CachedStrings[337] ?? StringCache.DecodeString(337, 17885, 16);
      }

      public static string GetString338()
      {
        // 17901 = 17885 + 16. This run spans 25 bytes, ending before 17926.
        return StringCache.CachedStrings[338] ?? StringCache.DecodeString(338, 17901, 25);
      }

      public static string GetString339()
      {
        return StringCache.CachedStrings[339] ?? StringCache.DecodeString(339, 17926, 16);
      }

      public static string GetString340()
      {
        return StringCache.CachedStrings[340] ?? StringCache.DecodeString(340, 17942, 17);
      }

      public static string GetString341()
      {
        return StringCache.CachedStrings[341] ?? StringCache.DecodeString(341, 17959, 16);
      }

      public static string GetString342()
      {
        return StringCache.CachedStrings[342] ?? StringCache.DecodeString(342, 17975, 18);
      }

      public static string GetString343()
      {
        return StringCache.CachedStrings[343] ?? StringCache.DecodeString(343, 17993, 15);
      }

      public static string GetString344()
      {
        return StringCache.CachedStrings[344] ?? StringCache.DecodeString(344, 18008, 12);
      }

      public static string GetString345()
      {
        return StringCache.CachedStrings[345] ?? StringCache.DecodeString(345, 18020, 16);
      }

      public static string GetString346()
      {
        return StringCache.CachedStrings[346] ?? StringCache.DecodeString(346, 18036, 20);
      }

      public static string GetString347()
      {
        return StringCache.CachedStrings[347] ?? StringCache.DecodeString(347, 18056, 13);
      }

      public static string GetString348()
      {
        return StringCache.CachedStrings[348] ?? StringCache.DecodeString(348, 18069, 13);
      }

      public static string GetString349()
      {
        return StringCache.CachedStrings[349] ?? StringCache.DecodeString(349, 18082, 16);
      }

      public static string GetString350()
      {
        // 18098 = 18082 + 16, and 21 bytes lead to 18119, the offset GetString351 uses.
        return StringCache.CachedStrings[350] ?? StringCache.DecodeString(350, 18098, 21);
      }

      public static string GetString351()
      {
        return StringCache.CachedStrings[351] ?? StringCache.DecodeString(351, 18119, 13);
      }

      public static string GetString352()
      {
        return StringCache.CachedStrings[352] ?? StringCache.DecodeString(352, 18132, 15);
      }

      public static string GetString353()
      {
        return StringCache.CachedStrings[353] ?? StringCache.DecodeString(353, 18147, 16);
      }

      public static string GetString354()
      {
        return StringCache.CachedStrings[354] ?? StringCache.DecodeString(354, 18163, 17);
      }

      public static string GetString355()
      {
        return StringCache.CachedStrings[355] ?? StringCache.DecodeString(355, 18180, 16);
      }

      public static string GetString356()
      {
        return StringCache.CachedStrings[356] ?? StringCache.DecodeString(356, 18196, 14);
      }

      public static string GetString357()
      {
        return StringCache.CachedStrings[357] ?? StringCache.DecodeString(357, 18210, 13);
      }

      public static string GetString358()
      {
        return StringCache.CachedStrings[358] ?? StringCache.DecodeString(358, 18223, 13);
      }

      public static string GetString359()
      {
        return StringCache.CachedStrings[359] ?? StringCache.DecodeString(359, 18236, 12);
      }

      public static string GetString360()
      {
        return StringCache.CachedStrings[360] ?? StringCache.DecodeString(360, 18248, 16);
      }

      public static string GetString361()
      {
        return StringCache.CachedStrings[361] ?? StringCache.DecodeString(361, 18264, 14);
      }

      public static string GetString362()
      {
        return StringCache.CachedStrings[362] ?? StringCache.DecodeString(362, 18278, 16);
      }

      public static string GetString363()
      {
        // An 8-byte run at 18294 (18278 + 16); slot 364 starts at 18302.
        return StringCache.CachedStrings[363] ?? StringCache.DecodeString(363, 18294, 8);
      }

      public static string GetString364()
      {
        return StringCache.CachedStrings[364] ?? StringCache.DecodeString(364, 18302, 15);
      }

      public static string GetString365()
      {
        return StringCache.CachedStrings[365] ?? StringCache.DecodeString(365, 18317, 13);
      }

      public static string GetString366()
      {
        return StringCache.CachedStrings[366] ?? StringCache.DecodeString(366, 18330, 14);
      }

      public static string GetString367()
      {
        // 18344 = 18330 + 14. This 7-byte run ends at 18351, where the final slot begins.
        return StringCache.CachedStrings[367] ?? StringCache.DecodeString(367, 18344, 7);
      }

      public static string GetString368()
      {
        // Last entry: 18351 + 9 = 18360 is the end of the table. That sets the minimum length of
        // Data, and index 368 is why CachedStrings needs 369 elements. A new string would take
        // index 369 and offset 18360, and both arrays would have to grow to match.
        return StringCache.CachedStrings[368] ?? StringCache.DecodeString(368, 18351, 9);
      }
    }
}
