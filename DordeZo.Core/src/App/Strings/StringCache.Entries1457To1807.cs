/*
 * Hands out strings by slot number through one public static accessor per slot, from 1457 through
 * 1807, 351 in all. Each accessor reads the shared static array CachedStrings at its own number
 * and returns that element when it is not null. Only a null slot leads to a call of DecodeString
 * with the same number and two further integers. In every call here, the second integer equals the
 * previous call's second plus third integer, so the calls cover one unbroken run from 45963 up to
 * 52434, with no gap or overlap. Nothing here writes to CachedStrings, so whether a result is
 * reused depends on what DecodeString does with the slot.
 */
namespace App.Strings
{
    internal partial class StringCache
    {
        /// <summary>
        /// This is the start of the chain. 45963 is the lowest second argument in this range, and
        /// 45963 + 34 = 45997 is the second argument GetString1458 passes. Changing the third
        /// argument here without shifting all 350 later second arguments by the same amount would
        /// make the spans [second, second + third) of neighbouring entries overlap or leave a gap.
        /// </summary>
        public static string GetString1457() { return StringCache.CachedStrings[1457] ?? StringCache.DecodeString(1457, 45963, 34); }
        /// <summary>
        /// The ?? operator evaluates CachedStrings[1458] once. A non-null value is returned as it
        /// stands and DecodeString is not called, so a slot already holding some other string wins
        /// over whatever DecodeString would return for 45997 and 25.
        /// </summary>
        public static string GetString1458() { return StringCache.CachedStrings[1458] ?? StringCache.DecodeString(1458, 45997, 25); }
        /// <summary>
        /// Indexing slot 1459 throws IndexOutOfRangeException when CachedStrings has 1459 or fewer
        /// elements, before DecodeString runs. Since GetString1807 reads index 1807, the array
        /// needs at least 1808 elements for this whole range to work.
        /// </summary>
        public static string GetString1459() { return StringCache.CachedStrings[1459] ?? StringCache.DecodeString(1459, 46022, 18); }
        /// <summary>
        /// If CachedStrings is null at the time of the call, the element access throws
        /// NullReferenceException. The array has to be assigned before the first accessor in this
        /// range runs.
        /// </summary>
        public static string GetString1460() { return StringCache.CachedStrings[1460] ?? StringCache.DecodeString(1460, 46040, 7); }
        public static string GetString1461() { return StringCache.CachedStrings[1461] ?? StringCache.DecodeString(1461, 46047, 8); }
        /// <summary>
        /// When DecodeString returns null, ?? passes that null through unchanged. The caller of
        /// GetString1462 then receives null with no further fallback, and the next call reads slot
        /// 1462 again and, if it is still null, calls DecodeString again.
        /// </summary>
        public static string GetString1462() { return StringCache.CachedStrings[1462] ?? StringCache.DecodeString(1462, 46055, 14); }
        public static string GetString1463() { return StringCache.CachedStrings[1463] ?? StringCache.DecodeString(1463, 46069, 16); }
        /// <summary>
        /// A second call to GetString1464 skips DecodeString only if slot 1464 became non-null
        /// after the first call. No line in this range assigns it, so that store, if it happens, is
        /// made by DecodeString or by other code.
        /// </summary>
        public static string GetString1464() { return StringCache.CachedStrings[1464] ?? StringCache.DecodeString(1464, 46085, 21); }
        public static string GetString1465() { return StringCache.CachedStrings[1465] ?? StringCache.DecodeString(1465, 46106, 27); }
        /// <summary>
        /// The read and the fallback call take no lock. Two threads that both find slot 1466 null
        /// can both call DecodeString(1466, 46133, 24), and any protection against repeated or
        /// racing work has to come from DecodeString itself.
        /// </summary>
        public static string GetString1466() { return StringCache.CachedStrings[1466] ?? StringCache.DecodeString(1466, 46133, 24); }
        public static string GetString1467() { return StringCache.CachedStrings[1467] ?? StringCache.DecodeString(1467, 46157, 19); }
        /// <summary>
        /// A third argument of 3 still moves the chain forward by exactly that much: 46176 + 3 =
        /// 46179, the second argument of GetString1469.
        /// </summary>
        public static string GetString1468() { return StringCache.CachedStrings[1468] ?? StringCache.DecodeString(1468, 46176, 3); }
        public static string GetString1469() { return StringCache.CachedStrings[1469] ?? StringCache.DecodeString(1469, 46179, 27); }
        public static string GetString1470() { return StringCache.CachedStrings[1470] ?? StringCache.DecodeString(1470, 46206, 24); }
        /// <summary>
        /// GetString1471 is public but is declared in an internal class. Code outside the assembly
        /// cannot reach it unless the assembly grants access to its internals, as
        /// InternalsVisibleTo does.
        /// </summary>
        public static string GetString1471() { return StringCache.CachedStrings[1471] ?? StringCache.DecodeString(1471, 46230, 22); }
        /// <summary>
        /// The number appears three times in each accessor: in the method name, as the array index,
        /// and as DecodeString's first argument. Across this range all three agree, as 1472 does
        /// here. Updating only some of them would read one slot while passing a different number to
        /// DecodeString.
        /// </summary>
        public static string GetString1472() { return StringCache.CachedStrings[1472] ?? StringCache.DecodeString(1472, 46252, 11); }
        public static string GetString1473() { return StringCache.CachedStrings[1473] ?? StringCache.DecodeString(1473, 46263, 22); }
        public static string GetString1474() { return StringCache.CachedStrings[1474] ?? StringCache.DecodeString(1474, 46285, 24); }
        /// <summary>
        /// Each accessor touches only its own slot. A null in slot 1475 sends only GetString1475 to
        /// DecodeString, while neighbouring accessors keep returning whatever their slots hold.
        /// </summary>
        public static string GetString1475() { return StringCache.CachedStrings[1475] ?? StringCache.DecodeString(1475, 46309, 16); }
        public static string GetString1476() { return StringCache.CachedStrings[1476] ?? StringCache.DecodeString(1476, 46325, 24); }
        public static string GetString1477() { return StringCache.CachedStrings[1477] ?? StringCache.DecodeString(1477, 46349, 23); }
        public static string GetString1478() { return StringCache.CachedStrings[1478] ?? StringCache.DecodeString(1478, 46372, 18); }
        /// <summary>
        /// Neighbours with equal third arguments step the second argument evenly: 46390 + 9 = 46399
        /// for 1480, then 46399 + 9 = 46408 for 1481.
        /// </summary>
        public static string GetString1479() { return StringCache.CachedStrings[1479] ?? StringCache.DecodeString(1479, 46390, 9); }
        public static string GetString1480() { return StringCache.CachedStrings[1480] ?? StringCache.DecodeString(1480, 46399, 9); }
        public static string GetString1481() { return StringCache.CachedStrings[1481] ?? StringCache.DecodeString(1481, 46408, 11); }
        public static string GetString1482() { return StringCache.CachedStrings[1482] ?? StringCache.DecodeString(1482, 46419, 11); }
        public static string GetString1483() { return StringCache.CachedStrings[1483] ?? StringCache.DecodeString(1483, 46430, 15); }
        public static string GetString1484() { return StringCache.CachedStrings[1484] ?? StringCache.DecodeString(1484, 46445, 20); }
        /// <summary>
        /// 46465 + 7 = 46472 links 1485 to 1486. Third arguments in this stretch run from 7 to 21,
        /// but where each later entry starts depends only on the running sum of those before it.
        /// </summary>
        public static string GetString1485() { return StringCache.CachedStrings[1485] ?? StringCache.DecodeString(1485, 46465, 7); }
        public static string GetString1486() { return StringCache.CachedStrings[1486] ?? StringCache.DecodeString(1486, 46472, 10); }
        public static string GetString1487() { return StringCache.CachedStrings[1487] ?? StringCache.DecodeString(1487, 46482, 19); }
        public static string GetString1488() { return StringCache.CachedStrings[1488] ?? StringCache.DecodeString(1488, 46501, 10); }
        public static string GetString1489() { return StringCache.CachedStrings[1489] ?? StringCache.DecodeString(1489, 46511, 12); }
        public static string GetString1490() { return StringCache.CachedStrings[1490] ?? StringCache.DecodeString(1490, 46523, 14); }
        public static string GetString1491() { return StringCache.CachedStrings[1491] ?? StringCache.DecodeString(1491, 46537, 16); }
        public static string GetString1492() { return StringCache.CachedStrings[1492] ?? StringCache.DecodeString(1492, 46553, 19); }
        public static string GetString1493() { return StringCache.CachedStrings[1493] ?? StringCache.DecodeString(1493, 46572, 10); }
        public static string GetString1494() { return StringCache.CachedStrings[1494] ?? StringCache.DecodeString(1494, 46582, 13); }
        /// <summary>
        /// A cached value takes priority over the DecodeString arguments. Editing 46595 or 12 here
        /// changes nothing for callers as long as slot 1495 is already non-null.
        /// </summary>
        public static string GetString1495() { return StringCache.CachedStrings[1495] ?? StringCache.DecodeString(1495, 46595, 12); }
        public static string GetString1496() { return StringCache.CachedStrings[1496] ?? StringCache.DecodeString(1496, 46607, 20); }
        public static string GetString1497() { return StringCache.CachedStrings[1497] ?? StringCache.DecodeString(1497, 46627, 14); }
        public static string GetString1498() { return StringCache.CachedStrings[1498] ?? StringCache.DecodeString(1498, 46641, 12); }
        /// <summary>
        /// From 1499 to 1502 the third argument is 10 four times, so the second arguments climb in
        /// steps of ten: 46653, 46663, 46673, 46683. GetString1503 then starts at 46693.
        /// </summary>
        public static string GetString1499() { return StringCache.CachedStrings[1499] ?? StringCache.DecodeString(1499, 46653, 10); }
        public static string GetString1500() { return StringCache.CachedStrings[1500] ?? StringCache.DecodeString(1500, 46663, 10); }
        public static string GetString1501() { return StringCache.CachedStrings[1501] ?? StringCache.DecodeString(1501, 46673, 10); }
        public static string GetString1502() { return StringCache.CachedStrings[1502] ?? StringCache.DecodeString(1502, 46683, 10); }
        public static string GetString1503() { return StringCache.CachedStrings[1503] ?? StringCache.DecodeString(1503, 46693, 11); }
        public static string GetString1504() { return StringCache.CachedStrings[1504] ?? StringCache.DecodeString(1504, 46704, 16); }
        public static string GetString1505() { return StringCache.CachedStrings[1505] ?? StringCache.DecodeString(1505, 46720, 9); }
        public static string GetString1506() { return StringCache.CachedStrings[1506] ?? StringCache.DecodeString(1506, 46729, 16); }
        /// <summary>
        /// 1507 starts at 46745 with 28 and ends at 46773, where 1508 begins. Entries 1507 to 1509
        /// together cover 28 + 24 + 23 = 75, from 46745 to 46820.
        /// </summary>
        public static string GetString1507() { return StringCache.CachedStrings[1507] ?? StringCache.DecodeString(1507, 46745, 28); }
        public static string GetString1508() { return StringCache.CachedStrings[1508] ?? StringCache.DecodeString(1508, 46773, 24); }
        public static string GetString1509() { return StringCache.CachedStrings[1509] ?? StringCache.DecodeString(1509, 46797, 23); }
        public static string GetString1510() { return StringCache.CachedStrings[1510] ?? StringCache.DecodeString(1510, 46820, 5); }
        public static string GetString1511() { return StringCache.CachedStrings[1511] ?? StringCache.DecodeString(1511, 46825, 20); }
        public static string GetString1512() { return StringCache.CachedStrings[1512] ?? StringCache.DecodeString(1512, 46845, 18); }
        /// <summary>
        /// The third argument 3 for 1513 spans 46863 to 46866, which is the second argument of
        /// GetString1514.
        /// </summary>
        public static string GetString1513() { return StringCache.CachedStrings[1513] ?? StringCache.DecodeString(1513, 46863, 3); }
        public static string GetString1514() { return StringCache.CachedStrings[1514] ?? StringCache.DecodeString(1514, 46866, 13); }
        public static string GetString1515() { return StringCache.CachedStrings[1515] ?? StringCache.DecodeString(1515, 46879, 16); }
        public static string GetString1516() { return StringCache.CachedStrings[1516] ?? StringCache.DecodeString(1516, 46895, 26); }
        /// <summary>
        /// No catch surrounds the DecodeString call. If it throws for 1517, the exception
        /// propagates to whoever called GetString1517.
        /// </summary>
        public static string GetString1517() { return StringCache.CachedStrings[1517] ?? StringCache.DecodeString(1517, 46921, 20); }
        public static string GetString1518() { return StringCache.CachedStrings[1518] ?? StringCache.DecodeString(1518, 46941, 21); }
        public static string GetString1519() { return StringCache.CachedStrings[1519] ?? StringCache.DecodeString(1519, 46962, 9); }
        public static string GetString1520() { return StringCache.CachedStrings[1520] ?? StringCache.DecodeString(1520, 46971, 17); }
        public static string GetString1521() { return StringCache.CachedStrings[1521] ?? StringCache.DecodeString(1521, 46988, 22); }
        public static string GetString1522() { return StringCache.CachedStrings[1522] ?? StringCache.DecodeString(1522, 47010, 7); }
        public static string GetString1523() { return StringCache.CachedStrings[1523] ?? StringCache.DecodeString(1523, 47017, 12); }
        /// <summary>
        /// 1524 and 1525 pass 63 and 64, among the larger third arguments here: 47029 + 63 = 47092,
        /// and 47092 + 64 = 47156, where GetString1526 starts.
        /// </summary>
        public static string GetString1524() { return StringCache.CachedStrings[1524] ?? StringCache.DecodeString(1524, 47029, 63); }
        public static string GetString1525() { return StringCache.CachedStrings[1525] ?? StringCache.DecodeString(1525, 47092, 64); }
        public static string GetString1526() { return StringCache.CachedStrings[1526] ?? StringCache.DecodeString(1526, 47156, 41); }
        public static string GetString1527() { return StringCache.CachedStrings[1527] ?? StringCache.DecodeString(1527, 47197, 28); }
        public static string GetString1528() { return StringCache.CachedStrings[1528] ?? StringCache.DecodeString(1528, 47225, 18); }
        public static string GetString1529() { return StringCache.CachedStrings[1529] ?? StringCache.DecodeString(1529, 47243, 20); }
        public static string GetString1530() { return StringCache.CachedStrings[1530] ?? StringCache.DecodeString(1530, 47263, 23); }
        public static string GetString1531() { return StringCache.CachedStrings[1531] ?? StringCache.DecodeString(1531, 47286, 24); }
        public static string GetString1532() { return StringCache.CachedStrings[1532] ?? StringCache.DecodeString(1532, 47310, 10); }
        public static string GetString1533() { return StringCache.CachedStrings[1533] ?? StringCache.DecodeString(1533, 47320, 11); }
        /// <summary>
        /// Inserting an entry between two existing ones means giving it the later one's second
        /// argument and adding its third argument to every second argument after it. For example, a
        /// new entry with 10 placed before 1534 would start at 47331 and push 1534 to 47341.
        /// </summary>
        public static string GetString1534() { return StringCache.CachedStrings[1534] ?? StringCache.DecodeString(1534, 47331, 8); }
        public static string GetString1535() { return StringCache.CachedStrings[1535] ?? StringCache.DecodeString(1535, 47339, 24); }
        public static string GetString1536() { return StringCache.CachedStrings[1536] ?? StringCache.DecodeString(1536, 47363, 11); }
        public static string GetString1537() { return StringCache.CachedStrings[1537] ?? StringCache.DecodeString(1537, 47374, 5); }
        public static string GetString1538() { return StringCache.CachedStrings[1538] ?? StringCache.DecodeString(1538, 47379, 17); }
        public static string GetString1539() { return StringCache.CachedStrings[1539] ?? StringCache.DecodeString(1539, 47396, 12); }
        public static string GetString1540() { return StringCache.CachedStrings[1540] ?? StringCache.DecodeString(1540, 47408, 12); }
        /// <summary>
        /// Accessors need not be called in order. GetString1541 uses only its own slot and its own
        /// pair, 47420 and 18, because the chaining of second arguments is written into the
        /// literals and not computed from earlier calls.
        /// </summary>
        public static string GetString1541() { return StringCache.CachedStrings[1541] ?? StringCache.DecodeString(1541, 47420, 18); }
        public static string GetString1542() { return StringCache.CachedStrings[1542] ?? StringCache.DecodeString(1542, 47438, 13); }
        public static string GetString1543() { return StringCache.CachedStrings[1543] ?? StringCache.DecodeString(1543, 47451, 12); }
        public static string GetString1544() { return StringCache.CachedStrings[1544] ?? StringCache.DecodeString(1544, 47463, 15); }
        public static string GetString1545() { return StringCache.CachedStrings[1545] ?? StringCache.DecodeString(1545, 47478, 15); }
        public static string GetString1546() { return StringCache.CachedStrings[1546] ?? StringCache.DecodeString(1546, 47493, 20); }
        public static string GetString1547() { return StringCache.CachedStrings[1547] ?? StringCache.DecodeString(1547, 47513, 26); }
        public static string GetString1548() { return StringCache.CachedStrings[1548] ?? StringCache.DecodeString(1548, 47539, 31); }
        public static string GetString1549() { return StringCache.CachedStrings[1549] ?? StringCache.DecodeString(1549, 47570, 16); }
        public static string GetString1550() { return StringCache.CachedStrings[1550] ?? StringCache.DecodeString(1550, 47586, 15); }
        public static string GetString1551() { return StringCache.CachedStrings[1551] ?? StringCache.DecodeString(1551, 47601, 7); }
        public static string GetString1552() { return StringCache.CachedStrings[1552] ?? StringCache.DecodeString(1552, 47608, 21); }
        public static string GetString1553() { return StringCache.CachedStrings[1553] ?? StringCache.DecodeString(1553, 47629, 13); }
        public static string GetString1554() { return StringCache.CachedStrings[1554] ?? StringCache.DecodeString(1554, 47642, 10); }
        /// <summary>
        /// 1555, 1556 and 1557 pass 4, 6 and 5, so their second arguments go 47652, 47656, 47662,
        /// and GetString1558 begins at 47667.
        /// </summary>
        public static string GetString1555() { return StringCache.CachedStrings[1555] ?? StringCache.DecodeString(1555, 47652, 4); }
        public static string GetString1556() { return StringCache.CachedStrings[1556] ?? StringCache.DecodeString(1556, 47656, 6); }
        public static string GetString1557() { return StringCache.CachedStrings[1557] ?? StringCache.DecodeString(1557, 47662, 5); }
        public static string GetString1558() { return StringCache.CachedStrings[1558] ?? StringCache.DecodeString(1558, 47667, 37); }
        public static string GetString1559() { return StringCache.CachedStrings[1559] ?? StringCache.DecodeString(1559, 47704, 24); }
        public static string GetString1560() { return StringCache.CachedStrings[1560] ?? StringCache.DecodeString(1560, 47728, 31); }
        public static string GetString1561() { return StringCache.CachedStrings[1561] ?? StringCache.DecodeString(1561, 47759, 13); }
        /// <summary>
        /// 1562 passes 54, covering 47772 to 47826, where GetString1563 starts.
        /// </summary>
        public static string GetString1562() { return StringCache.CachedStrings[1562] ?? StringCache.DecodeString(1562, 47772, 54); }
        public static string GetString1563() { return StringCache.CachedStrings[1563] ?? StringCache.DecodeString(1563, 47826, 14); }
        public static string GetString1564() { return StringCache.CachedStrings[1564] ?? StringCache.DecodeString(1564, 47840, 6); }
        public static string GetString1565() { return StringCache.CachedStrings[1565] ?? StringCache.DecodeString(1565, 47846, 19); }
        public static string GetString1566() { return StringCache.CachedStrings[1566] ?? StringCache.DecodeString(1566, 47865, 11); }
        public static string GetString1567() { return StringCache.CachedStrings[1567] ?? StringCache.DecodeString(1567, 47876, 14); }
        public static string GetString1568() { return StringCache.CachedStrings[1568] ?? StringCache.DecodeString(1568, 47890, 44); }
        /// <summary>
        /// 82 is the largest third argument in this range. GetString1569 passes 47934 and 82, and
        /// 47934 + 82 = 48016 is where GetString1570 starts, so this one call spans more of the run
        /// than any other accessor here.
        /// </summary>
        public static string GetString1569() { return StringCache.CachedStrings[1569] ?? StringCache.DecodeString(1569, 47934, 82); }
        public static string GetString1570() { return StringCache.CachedStrings[1570] ?? StringCache.DecodeString(1570, 48016, 15); }
        public static string GetString1571() { return StringCache.CachedStrings[1571] ?? StringCache.DecodeString(1571, 48031, 7); }
        public static string GetString1572() { return StringCache.CachedStrings[1572] ?? StringCache.DecodeString(1572, 48038, 9); }
        public static string GetString1573() { return StringCache.CachedStrings[1573] ?? StringCache.DecodeString(1573, 48047, 20); }
        public static string GetString1574() { return StringCache.CachedStrings[1574] ?? StringCache.DecodeString(1574, 48067, 28); }
        public static string GetString1575() { return StringCache.CachedStrings[1575] ?? StringCache.DecodeString(1575, 48095, 29); }
        /// <summary>
        /// 1576 passes 48, carrying the start from 48124 to 48172.
        /// </summary>
        public static string GetString1576() { return StringCache.CachedStrings[1576] ?? StringCache.DecodeString(1576, 48124, 48); }
        public static string GetString1577() { return StringCache.CachedStrings[1577] ?? StringCache.DecodeString(1577, 48172, 16); }
        public static string GetString1578() { return StringCache.CachedStrings[1578] ?? StringCache.DecodeString(1578, 48188, 10); }
        public static string GetString1579() { return StringCache.CachedStrings[1579] ?? StringCache.DecodeString(1579, 48198, 8); }
        public static string GetString1580() { return StringCache.CachedStrings[1580] ?? StringCache.DecodeString(1580, 48206, 12); }
        public static string GetString1581() { return StringCache.CachedStrings[1581] ?? StringCache.DecodeString(1581, 48218, 8); }
        public static string GetString1582() { return StringCache.CachedStrings[1582] ?? StringCache.DecodeString(1582, 48226, 14); }
        public static string GetString1583() { return StringCache.CachedStrings[1583] ?? StringCache.DecodeString(1583, 48240, 14); }
        public static string GetString1584() { return StringCache.CachedStrings[1584] ?? StringCache.DecodeString(1584, 48254, 13); }
        public static string GetString1585() { return StringCache.CachedStrings[1585] ?? StringCache.DecodeString(1585, 48267, 14); }
        /// <summary>
        /// 1586 passes 23, so 48281 + 23 = 48304. That next value is written as a literal in
        /// GetString1587 rather than derived at run time, so a change here must be carried by hand
        /// into 1587 and every entry after it.
        /// </summary>
        public static string GetString1586() { return StringCache.CachedStrings[1586] ?? StringCache.DecodeString(1586, 48281, 23); }
        public static string GetString1587() { return StringCache.CachedStrings[1587] ?? StringCache.DecodeString(1587, 48304, 10); }
        public static string GetString1588() { return StringCache.CachedStrings[1588] ?? StringCache.DecodeString(1588, 48314, 13); }
        /// <summary>
        /// 1589 to 1598 hold a cluster of larger third arguments: 53, 45, 33, 47, 54, 37, 22, 59,
        /// 46 and 51. Together they advance the start from 48327 to 48774, a span of 447.
        /// </summary>
        public static string GetString1589() { return StringCache.CachedStrings[1589] ?? StringCache.DecodeString(1589, 48327, 53); }
        public static string GetString1590() { return StringCache.CachedStrings[1590] ?? StringCache.DecodeString(1590, 48380, 45); }
        public static string GetString1591() { return StringCache.CachedStrings[1591] ?? StringCache.DecodeString(1591, 48425, 33); }
        public static string GetString1592() { return StringCache.CachedStrings[1592] ?? StringCache.DecodeString(1592, 48458, 47); }
        public static string GetString1593() { return StringCache.CachedStrings[1593] ?? StringCache.DecodeString(1593, 48505, 54); }
        public static string GetString1594() { return StringCache.CachedStrings[1594] ?? StringCache.DecodeString(1594, 48559, 37); }
        public static string GetString1595() { return StringCache.CachedStrings[1595] ?? StringCache.DecodeString(1595, 48596, 22); }
        public static string GetString1596() { return StringCache.CachedStrings[1596] ?? StringCache.DecodeString(1596, 48618, 59); }
        public static string GetString1597() { return StringCache.CachedStrings[1597] ?? StringCache.DecodeString(1597, 48677, 46); }
        public static string GetString1598() { return StringCache.CachedStrings[1598] ?? StringCache.DecodeString(1598, 48723, 51); }
        public static string GetString1599() { return StringCache.CachedStrings[1599] ?? StringCache.DecodeString(1599, 48774, 24); }
        public static string GetString1600() { return StringCache.CachedStrings[1600] ?? StringCache.DecodeString(1600, 48798, 19); }
        /// <summary>
        /// 1601 passes a third argument of 2, so 48817 + 2 = 48819 is where 1602 starts. 1605
        /// repeats the value 2, from 48858 to 48860.
        /// </summary>
        public static string GetString1601() { return StringCache.CachedStrings[1601] ?? StringCache.DecodeString(1601, 48817, 2); }
        public static string GetString1602() { return StringCache.CachedStrings[1602] ?? StringCache.DecodeString(1602, 48819, 13); }
        public static string GetString1603() { return StringCache.CachedStrings[1603] ?? StringCache.DecodeString(1603, 48832, 16); }
        public static string GetString1604() { return StringCache.CachedStrings[1604] ?? StringCache.DecodeString(1604, 48848, 10); }
        public static string GetString1605() { return StringCache.CachedStrings[1605] ?? StringCache.DecodeString(1605, 48858, 2); }
        public static string GetString1606() { return StringCache.CachedStrings[1606] ?? StringCache.DecodeString(1606, 48860, 11); }
        /// <summary>
        /// 1 is the smallest third argument in this range, used here and by GetString1653. 48871 +
        /// 1 = 48872, so GetString1608 starts directly after. No accessor in this range passes 0.
        /// </summary>
        public static string GetString1607() { return StringCache.CachedStrings[1607] ?? StringCache.DecodeString(1607, 48871, 1); }
        public static string GetString1608() { return StringCache.CachedStrings[1608] ?? StringCache.DecodeString(1608, 48872, 22); }
        public static string GetString1609() { return StringCache.CachedStrings[1609] ?? StringCache.DecodeString(1609, 48894, 23); }
        public static string GetString1610() { return StringCache.CachedStrings[1610] ?? StringCache.DecodeString(1610, 48917, 15); }
        /// <summary>
        /// 1611 and 1612 both pass 41, so the start steps from 48932 to 48973 and then to 49014.
        /// </summary>
        public static string GetString1611() { return StringCache.CachedStrings[1611] ?? StringCache.DecodeString(1611, 48932, 41); }
        public static string GetString1612() { return StringCache.CachedStrings[1612] ?? StringCache.DecodeString(1612, 48973, 41); }
        public static string GetString1613() { return StringCache.CachedStrings[1613] ?? StringCache.DecodeString(1613, 49014, 20); }
        public static string GetString1614() { return StringCache.CachedStrings[1614] ?? StringCache.DecodeString(1614, 49034, 39); }
        /// <summary>
        /// 1615 passes 22 from 49073, reaching 49095. There 1616 and 1617 each pass 8, reaching
        /// 49111 for GetString1618.
        /// </summary>
        public static string GetString1615() { return StringCache.CachedStrings[1615] ?? StringCache.DecodeString(1615, 49073, 22); }
        public static string GetString1616() { return StringCache.CachedStrings[1616] ?? StringCache.DecodeString(1616, 49095, 8); }
        public static string GetString1617() { return StringCache.CachedStrings[1617] ?? StringCache.DecodeString(1617, 49103, 8); }
        public static string GetString1618() { return StringCache.CachedStrings[1618] ?? StringCache.DecodeString(1618, 49111, 10); }
        public static string GetString1619() { return StringCache.CachedStrings[1619] ?? StringCache.DecodeString(1619, 49121, 16); }
        public static string GetString1620() { return StringCache.CachedStrings[1620] ?? StringCache.DecodeString(1620, 49137, 19); }
        public static string GetString1621() { return StringCache.CachedStrings[1621] ?? StringCache.DecodeString(1621, 49156, 10); }
        public static string GetString1622() { return StringCache.CachedStrings[1622] ?? StringCache.DecodeString(1622, 49166, 19); }
        /// <summary>
        /// 1623 passes 62, the third largest third argument here, covering 49185 to 49247.
        /// </summary>
        public static string GetString1623() { return StringCache.CachedStrings[1623] ?? StringCache.DecodeString(1623, 49185, 62); }
        public static string GetString1624() { return StringCache.CachedStrings[1624] ?? StringCache.DecodeString(1624, 49247, 24); }
        public static string GetString1625() { return StringCache.CachedStrings[1625] ?? StringCache.DecodeString(1625, 49271, 21); }
        public static string GetString1626() { return StringCache.CachedStrings[1626] ?? StringCache.DecodeString(1626, 49292, 26); }
        public static string GetString1627() { return StringCache.CachedStrings[1627] ?? StringCache.DecodeString(1627, 49318, 27); }
        public static string GetString1628() { return StringCache.CachedStrings[1628] ?? StringCache.DecodeString(1628, 49345, 21); }
        public static string GetString1629() { return StringCache.CachedStrings[1629] ?? StringCache.DecodeString(1629, 49366, 9); }
        public static string GetString1630() { return StringCache.CachedStrings[1630] ?? StringCache.DecodeString(1630, 49375, 11); }
        public static string GetString1631() { return StringCache.CachedStrings[1631] ?? StringCache.DecodeString(1631, 49386, 10); }
        public static string GetString1632() { return StringCache.CachedStrings[1632] ?? StringCache.DecodeString(1632, 49396, 43); }
        public static string GetString1633() { return StringCache.CachedStrings[1633] ?? StringCache.DecodeString(1633, 49439, 25); }
        public static string GetString1634() { return StringCache.CachedStrings[1634] ?? StringCache.DecodeString(1634, 49464, 18); }
        public static string GetString1635() { return StringCache.CachedStrings[1635] ?? StringCache.DecodeString(1635, 49482, 14); }
        public static string GetString1636() { return StringCache.CachedStrings[1636] ?? StringCache.DecodeString(1636, 49496, 13); }
        public static string GetString1637() { return StringCache.CachedStrings[1637] ?? StringCache.DecodeString(1637, 49509, 14); }
        public static string GetString1638() { return StringCache.CachedStrings[1638] ?? StringCache.DecodeString(1638, 49523, 12); }
        public static string GetString1639() { return StringCache.CachedStrings[1639] ?? StringCache.DecodeString(1639, 49535, 9); }
        /// <summary>
        /// 1640 to 1642 pass 39, 43 and 46, so their starts are 49544, 49583 and 49626, and
        /// GetString1643 begins at 49672.
        /// </summary>
        public static string GetString1640() { return StringCache.CachedStrings[1640] ?? StringCache.DecodeString(1640, 49544, 39); }
        public static string GetString1641() { return StringCache.CachedStrings[1641] ?? StringCache.DecodeString(1641, 49583, 43); }
        public static string GetString1642() { return StringCache.CachedStrings[1642] ?? StringCache.DecodeString(1642, 49626, 46); }
        public static string GetString1643() { return StringCache.CachedStrings[1643] ?? StringCache.DecodeString(1643, 49672, 17); }
        public static string GetString1644() { return StringCache.CachedStrings[1644] ?? StringCache.DecodeString(1644, 49689, 12); }
        public static string GetString1645() { return StringCache.CachedStrings[1645] ?? StringCache.DecodeString(1645, 49701, 14); }
        public static string GetString1646() { return StringCache.CachedStrings[1646] ?? StringCache.DecodeString(1646, 49715, 20); }
        public static string GetString1647() { return StringCache.CachedStrings[1647] ?? StringCache.DecodeString(1647, 49735, 13); }
        public static string GetString1648() { return StringCache.CachedStrings[1648] ?? StringCache.DecodeString(1648, 49748, 19); }
        public static string GetString1649() { return StringCache.CachedStrings[1649] ?? StringCache.DecodeString(1649, 49767, 20); }
        /// <summary>
        /// 1650 passes 25 from 49787, ending at 49812 where GetString1651 starts.
        /// </summary>
        public static string GetString1650() { return StringCache.CachedStrings[1650] ?? StringCache.DecodeString(1650, 49787, 25); }
        public static string GetString1651() { return StringCache.CachedStrings[1651] ?? StringCache.DecodeString(1651, 49812, 20); }
        public static string GetString1652() { return StringCache.CachedStrings[1652] ?? StringCache.DecodeString(1652, 49832, 5); }
        /// <summary>
        /// This is the second use of the third argument 1: 49837 + 1 = 49838, where GetString1654
        /// starts.
        /// </summary>
        public static string GetString1653() { return StringCache.CachedStrings[1653] ?? StringCache.DecodeString(1653, 49837, 1); }
        public static string GetString1654() { return StringCache.CachedStrings[1654] ?? StringCache.DecodeString(1654, 49838, 7); }
        public static string GetString1655() { return StringCache.CachedStrings[1655] ?? StringCache.DecodeString(1655, 49845, 16); }
        public static string GetString1656() { return StringCache.CachedStrings[1656] ?? StringCache.DecodeString(1656, 49861, 14); }
        public static string GetString1657() { return StringCache.CachedStrings[1657] ?? StringCache.DecodeString(1657, 49875, 17); }
        public static string GetString1658() { return StringCache.CachedStrings[1658] ?? StringCache.DecodeString(1658, 49892, 22); }
        public static string GetString1659() { return StringCache.CachedStrings[1659] ?? StringCache.DecodeString(1659, 49914, 8); }
        public static string GetString1660() { return StringCache.CachedStrings[1660] ?? StringCache.DecodeString(1660, 49922, 12); }
        public static string GetString1661() { return StringCache.CachedStrings[1661] ?? StringCache.DecodeString(1661, 49934, 11); }
        public static string GetString1662() { return StringCache.CachedStrings[1662] ?? StringCache.DecodeString(1662, 49945, 13); }
        public static string GetString1663() { return StringCache.CachedStrings[1663] ?? StringCache.DecodeString(1663, 49958, 16); }
        /// <summary>
        /// 1664 passes 38, from 49974 to 50012.
        /// </summary>
        public static string GetString1664() { return StringCache.CachedStrings[1664] ?? StringCache.DecodeString(1664, 49974, 38); }
        public static string GetString1665() { return StringCache.CachedStrings[1665] ?? StringCache.DecodeString(1665, 50012, 26); }
        public static string GetString1666() { return StringCache.CachedStrings[1666] ?? StringCache.DecodeString(1666, 50038, 20); }
        public static string GetString1667() { return StringCache.CachedStrings[1667] ?? StringCache.DecodeString(1667, 50058, 13); }
        public static string GetString1668() { return StringCache.CachedStrings[1668] ?? StringCache.DecodeString(1668, 50071, 35); }
        public static string GetString1669() { return StringCache.CachedStrings[1669] ?? StringCache.DecodeString(1669, 50106, 27); }
        public static string GetString1670() { return StringCache.CachedStrings[1670] ?? StringCache.DecodeString(1670, 50133, 24); }
        public static string GetString1671() { return StringCache.CachedStrings[1671] ?? StringCache.DecodeString(1671, 50157, 33); }
        /// <summary>
        /// 1671 and 1672 pass 33 and 40, covering 50157 to 50230 between them.
        /// </summary>
        public static string GetString1672() { return StringCache.CachedStrings[1672] ?? StringCache.DecodeString(1672, 50190, 40); }
        public static string GetString1673() { return StringCache.CachedStrings[1673] ?? StringCache.DecodeString(1673, 50230, 10); }
        public static string GetString1674() { return StringCache.CachedStrings[1674] ?? StringCache.DecodeString(1674, 50240, 9); }
        public static string GetString1675() { return StringCache.CachedStrings[1675] ?? StringCache.DecodeString(1675, 50249, 8); }
        public static string GetString1676() { return StringCache.CachedStrings[1676] ?? StringCache.DecodeString(1676, 50257, 13); }
        public static string GetString1677() { return StringCache.CachedStrings[1677] ?? StringCache.DecodeString(1677, 50270, 15); }
        public static string GetString1678() { return StringCache.CachedStrings[1678] ?? StringCache.DecodeString(1678, 50285, 34); }
        public static string GetString1679() { return StringCache.CachedStrings[1679] ?? StringCache.DecodeString(1679, 50319, 39); }
        /// <summary>
        /// 67 is the second largest third argument after 82. It takes 1680 from 50358 to 50425.
        /// </summary>
        public static string GetString1680() { return StringCache.CachedStrings[1680] ?? StringCache.DecodeString(1680, 50358, 67); }
        public static string GetString1681() { return StringCache.CachedStrings[1681] ?? StringCache.DecodeString(1681, 50425, 39); }
        public static string GetString1682() { return StringCache.CachedStrings[1682] ?? StringCache.DecodeString(1682, 50464, 35); }
        public static string GetString1683() { return StringCache.CachedStrings[1683] ?? StringCache.DecodeString(1683, 50499, 10); }
        public static string GetString1684() { return StringCache.CachedStrings[1684] ?? StringCache.DecodeString(1684, 50509, 16); }
        public static string GetString1685() { return StringCache.CachedStrings[1685] ?? StringCache.DecodeString(1685, 50525, 28); }
        public static string GetString1686() { return StringCache.CachedStrings[1686] ?? StringCache.DecodeString(1686, 50553, 23); }
        public static string GetString1687() { return StringCache.CachedStrings[1687] ?? StringCache.DecodeString(1687, 50576, 26); }
        public static string GetString1688() { return StringCache.CachedStrings[1688] ?? StringCache.DecodeString(1688, 50602, 20); }
        public static string GetString1689() { return StringCache.CachedStrings[1689] ?? StringCache.DecodeString(1689, 50622, 10); }
        public static string GetString1690() { return StringCache.CachedStrings[1690] ?? StringCache.DecodeString(1690, 50632, 31); }
        /// <summary>
        /// From 1691 to 1717 the third arguments stay between 2 and 12. These 27 entries cover only
        /// 50663 to 50809, 146 in all.
        /// </summary>
        public static string GetString1691() { return StringCache.CachedStrings[1691] ?? StringCache.DecodeString(1691, 50663, 4); }
        public static string GetString1692() { return StringCache.CachedStrings[1692] ?? StringCache.DecodeString(1692, 50667, 4); }
        public static string GetString1693() { return StringCache.CachedStrings[1693] ?? StringCache.DecodeString(1693, 50671, 4); }
        public static string GetString1694() { return StringCache.CachedStrings[1694] ?? StringCache.DecodeString(1694, 50675, 3); }
        public static string GetString1695() { return StringCache.CachedStrings[1695] ?? StringCache.DecodeString(1695, 50678, 12); }
        /// <summary>
        /// 1696 passes 2, spanning 50690 to 50692.
        /// </summary>
        public static string GetString1696() { return StringCache.CachedStrings[1696] ?? StringCache.DecodeString(1696, 50690, 2); }
        public static string GetString1697() { return StringCache.CachedStrings[1697] ?? StringCache.DecodeString(1697, 50692, 4); }
        public static string GetString1698() { return StringCache.CachedStrings[1698] ?? StringCache.DecodeString(1698, 50696, 3); }
        public static string GetString1699() { return StringCache.CachedStrings[1699] ?? StringCache.DecodeString(1699, 50699, 7); }
        public static string GetString1700() { return StringCache.CachedStrings[1700] ?? StringCache.DecodeString(1700, 50706, 10); }
        public static string GetString1701() { return StringCache.CachedStrings[1701] ?? StringCache.DecodeString(1701, 50716, 4); }
        public static string GetString1702() { return StringCache.CachedStrings[1702] ?? StringCache.DecodeString(1702, 50720, 3); }
        public static string GetString1703() { return StringCache.CachedStrings[1703] ?? StringCache.DecodeString(1703, 50723, 5); }
        public static string GetString1704() { return StringCache.CachedStrings[1704] ?? StringCache.DecodeString(1704, 50728, 3); }
        public static string GetString1705() { return StringCache.CachedStrings[1705] ?? StringCache.DecodeString(1705, 50731, 12); }
        public static string GetString1706() { return StringCache.CachedStrings[1706] ?? StringCache.DecodeString(1706, 50743, 5); }
        /// <summary>
        /// 1706 to 1708 pass 5 three times, giving starts of 50743, 50748 and 50753. GetString1709
        /// begins at 50758.
        /// </summary>
        public static string GetString1707() { return StringCache.CachedStrings[1707] ?? StringCache.DecodeString(1707, 50748, 5); }
        public static string GetString1708() { return StringCache.CachedStrings[1708] ?? StringCache.DecodeString(1708, 50753, 5); }
        public static string GetString1709() { return StringCache.CachedStrings[1709] ?? StringCache.DecodeString(1709, 50758, 3); }
        public static string GetString1710() { return StringCache.CachedStrings[1710] ?? StringCache.DecodeString(1710, 50761, 6); }
        public static string GetString1711() { return StringCache.CachedStrings[1711] ?? StringCache.DecodeString(1711, 50767, 10); }
        public static string GetString1712() { return StringCache.CachedStrings[1712] ?? StringCache.DecodeString(1712, 50777, 4); }
        public static string GetString1713() { return StringCache.CachedStrings[1713] ?? StringCache.DecodeString(1713, 50781, 7); }
        public static string GetString1714() { return StringCache.CachedStrings[1714] ?? StringCache.DecodeString(1714, 50788, 7); }
        /// <summary>
        /// 1715 passes 3, from 50795 to 50798.
        /// </summary>
        public static string GetString1715() { return StringCache.CachedStrings[1715] ?? StringCache.DecodeString(1715, 50795, 3); }
        public static string GetString1716() { return StringCache.CachedStrings[1716] ?? StringCache.DecodeString(1716, 50798, 7); }
        public static string GetString1717() { return StringCache.CachedStrings[1717] ?? StringCache.DecodeString(1717, 50805, 4); }
        public static string GetString1718() { return StringCache.CachedStrings[1718] ?? StringCache.DecodeString(1718, 50809, 13); }
        public static string GetString1719() { return StringCache.CachedStrings[1719] ?? StringCache.DecodeString(1719, 50822, 12); }
        public static string GetString1720() { return StringCache.CachedStrings[1720] ?? StringCache.DecodeString(1720, 50834, 11); }
        public static string GetString1721() { return StringCache.CachedStrings[1721] ?? StringCache.DecodeString(1721, 50845, 14); }
        public static string GetString1722() { return StringCache.CachedStrings[1722] ?? StringCache.DecodeString(1722, 50859, 12); }
        public static string GetString1723() { return StringCache.CachedStrings[1723] ?? StringCache.DecodeString(1723, 50871, 22); }
        /// <summary>
        /// 1724 passes 37, from 50893 to 50930.
        /// </summary>
        public static string GetString1724() { return StringCache.CachedStrings[1724] ?? StringCache.DecodeString(1724, 50893, 37); }
        public static string GetString1725() { return StringCache.CachedStrings[1725] ?? StringCache.DecodeString(1725, 50930, 18); }
        public static string GetString1726() { return StringCache.CachedStrings[1726] ?? StringCache.DecodeString(1726, 50948, 31); }
        public static string GetString1727() { return StringCache.CachedStrings[1727] ?? StringCache.DecodeString(1727, 50979, 29); }
        public static string GetString1728() { return StringCache.CachedStrings[1728] ?? StringCache.DecodeString(1728, 51008, 41); }
        public static string GetString1729() { return StringCache.CachedStrings[1729] ?? StringCache.DecodeString(1729, 51049, 21); }
        public static string GetString1730() { return StringCache.CachedStrings[1730] ?? StringCache.DecodeString(1730, 51070, 23); }
        public static string GetString1731() { return StringCache.CachedStrings[1731] ?? StringCache.DecodeString(1731, 51093, 24); }
        public static string GetString1732() { return StringCache.CachedStrings[1732] ?? StringCache.DecodeString(1732, 51117, 21); }
        /// <summary>
        /// 1733 passes 32, from 51138 to 51170.
        /// </summary>
        public static string GetString1733() { return StringCache.CachedStrings[1733] ?? StringCache.DecodeString(1733, 51138, 32); }
        public static string GetString1734() { return StringCache.CachedStrings[1734] ?? StringCache.DecodeString(1734, 51170, 14); }
        public static string GetString1735() { return StringCache.CachedStrings[1735] ?? StringCache.DecodeString(1735, 51184, 13); }
        public static string GetString1736() { return StringCache.CachedStrings[1736] ?? StringCache.DecodeString(1736, 51197, 16); }
        public static string GetString1737() { return StringCache.CachedStrings[1737] ?? StringCache.DecodeString(1737, 51213, 12); }
        public static string GetString1738() { return StringCache.CachedStrings[1738] ?? StringCache.DecodeString(1738, 51225, 11); }
        public static string GetString1739() { return StringCache.CachedStrings[1739] ?? StringCache.DecodeString(1739, 51236, 12); }
        public static string GetString1740() { return StringCache.CachedStrings[1740] ?? StringCache.DecodeString(1740, 51248, 22); }
        public static string GetString1741() { return StringCache.CachedStrings[1741] ?? StringCache.DecodeString(1741, 51270, 29); }
        public static string GetString1742() { return StringCache.CachedStrings[1742] ?? StringCache.DecodeString(1742, 51299, 31); }
        /// <summary>
        /// 1743 to 1748 pass 38, 30, 29, 40, 35 and 33, covering 51330 to 51535, a span of 205.
        /// </summary>
        public static string GetString1743() { return StringCache.CachedStrings[1743] ?? StringCache.DecodeString(1743, 51330, 38); }
        public static string GetString1744() { return StringCache.CachedStrings[1744] ?? StringCache.DecodeString(1744, 51368, 30); }
        public static string GetString1745() { return StringCache.CachedStrings[1745] ?? StringCache.DecodeString(1745, 51398, 29); }
        public static string GetString1746() { return StringCache.CachedStrings[1746] ?? StringCache.DecodeString(1746, 51427, 40); }
        public static string GetString1747() { return StringCache.CachedStrings[1747] ?? StringCache.DecodeString(1747, 51467, 35); }
        public static string GetString1748() { return StringCache.CachedStrings[1748] ?? StringCache.DecodeString(1748, 51502, 33); }
        public static string GetString1749() { return StringCache.CachedStrings[1749] ?? StringCache.DecodeString(1749, 51535, 14); }
        public static string GetString1750() { return StringCache.CachedStrings[1750] ?? StringCache.DecodeString(1750, 51549, 25); }
        /// <summary>
        /// 1751 and 1752 both pass 24, so the starts run 51574, 51598, and then 51622 for
        /// GetString1753.
        /// </summary>
        public static string GetString1751() { return StringCache.CachedStrings[1751] ?? StringCache.DecodeString(1751, 51574, 24); }
        public static string GetString1752() { return StringCache.CachedStrings[1752] ?? StringCache.DecodeString(1752, 51598, 24); }
        public static string GetString1753() { return StringCache.CachedStrings[1753] ?? StringCache.DecodeString(1753, 51622, 16); }
        public static string GetString1754() { return StringCache.CachedStrings[1754] ?? StringCache.DecodeString(1754, 51638, 23); }
        public static string GetString1755() { return StringCache.CachedStrings[1755] ?? StringCache.DecodeString(1755, 51661, 12); }
        public static string GetString1756() { return StringCache.CachedStrings[1756] ?? StringCache.DecodeString(1756, 51673, 23); }
        public static string GetString1757() { return StringCache.CachedStrings[1757] ?? StringCache.DecodeString(1757, 51696, 25); }
        public static string GetString1758() { return StringCache.CachedStrings[1758] ?? StringCache.DecodeString(1758, 51721, 5); }
        public static string GetString1759() { return StringCache.CachedStrings[1759] ?? StringCache.DecodeString(1759, 51726, 13); }
        public static string GetString1760() { return StringCache.CachedStrings[1760] ?? StringCache.DecodeString(1760, 51739, 16); }
        /// <summary>
        /// 1761 passes 27, from 51755 to 51782.
        /// </summary>
        public static string GetString1761() { return StringCache.CachedStrings[1761] ?? StringCache.DecodeString(1761, 51755, 27); }
        public static string GetString1762() { return StringCache.CachedStrings[1762] ?? StringCache.DecodeString(1762, 51782, 12); }
        public static string GetString1763() { return StringCache.CachedStrings[1763] ?? StringCache.DecodeString(1763, 51794, 13); }
        public static string GetString1764() { return StringCache.CachedStrings[1764] ?? StringCache.DecodeString(1764, 51807, 11); }
        public static string GetString1765() { return StringCache.CachedStrings[1765] ?? StringCache.DecodeString(1765, 51818, 13); }
        public static string GetString1766() { return StringCache.CachedStrings[1766] ?? StringCache.DecodeString(1766, 51831, 15); }
        public static string GetString1767() { return StringCache.CachedStrings[1767] ?? StringCache.DecodeString(1767, 51846, 16); }
        public static string GetString1768() { return StringCache.CachedStrings[1768] ?? StringCache.DecodeString(1768, 51862, 17); }
        public static string GetString1769() { return StringCache.CachedStrings[1769] ?? StringCache.DecodeString(1769, 51879, 15); }
        public static string GetString1770() { return StringCache.CachedStrings[1770] ?? StringCache.DecodeString(1770, 51894, 16); }
        public static string GetString1771() { return StringCache.CachedStrings[1771] ?? StringCache.DecodeString(1771, 51910, 20); }
        public static string GetString1772() { return StringCache.CachedStrings[1772] ?? StringCache.DecodeString(1772, 51930, 18); }
        public static string GetString1773() { return StringCache.CachedStrings[1773] ?? StringCache.DecodeString(1773, 51948, 19); }
        public static string GetString1774() { return StringCache.CachedStrings[1774] ?? StringCache.DecodeString(1774, 51967, 20); }
        public static string GetString1775() { return StringCache.CachedStrings[1775] ?? StringCache.DecodeString(1775, 51987, 15); }
        public static string GetString1776() { return StringCache.CachedStrings[1776] ?? StringCache.DecodeString(1776, 52002, 19); }
        public static string GetString1777() { return StringCache.CachedStrings[1777] ?? StringCache.DecodeString(1777, 52021, 14); }
        public static string GetString1778() { return StringCache.CachedStrings[1778] ?? StringCache.DecodeString(1778, 52035, 8); }
        public static string GetString1779() { return StringCache.CachedStrings[1779] ?? StringCache.DecodeString(1779, 52043, 32); }
        public static string GetString1780() { return StringCache.CachedStrings[1780] ?? StringCache.DecodeString(1780, 52075, 18); }
        public static string GetString1781() { return StringCache.CachedStrings[1781] ?? StringCache.DecodeString(1781, 52093, 7); }
        public static string GetString1782() { return StringCache.CachedStrings[1782] ?? StringCache.DecodeString(1782, 52100, 11); }
        public static string GetString1783() { return StringCache.CachedStrings[1783] ?? StringCache.DecodeString(1783, 52111, 8); }
        /// <summary>
        /// 1783 to 1786 pass 8 four times, so their second arguments are 52111, 52119, 52127 and
        /// 52135. GetString1787 starts at 52143.
        /// </summary>
        public static string GetString1784() { return StringCache.CachedStrings[1784] ?? StringCache.DecodeString(1784, 52119, 8); }
        public static string GetString1785() { return StringCache.CachedStrings[1785] ?? StringCache.DecodeString(1785, 52127, 8); }
        public static string GetString1786() { return StringCache.CachedStrings[1786] ?? StringCache.DecodeString(1786, 52135, 8); }
        public static string GetString1787() { return StringCache.CachedStrings[1787] ?? StringCache.DecodeString(1787, 52143, 14); }
        public static string GetString1788() { return StringCache.CachedStrings[1788] ?? StringCache.DecodeString(1788, 52157, 16); }
        public static string GetString1789() { return StringCache.CachedStrings[1789] ?? StringCache.DecodeString(1789, 52173, 14); }
        public static string GetString1790() { return StringCache.CachedStrings[1790] ?? StringCache.DecodeString(1790, 52187, 13); }
        public static string GetString1791() { return StringCache.CachedStrings[1791] ?? StringCache.DecodeString(1791, 52200, 8); }
        /// <summary>
        /// 1792 passes 42, from 52208 to 52250. That is the largest third argument from 1787 to the
        /// end of this range.
        /// </summary>
        public static string GetString1792() { return StringCache.CachedStrings[1792] ?? StringCache.DecodeString(1792, 52208, 42); }
        public static string GetString1793() { return StringCache.CachedStrings[1793] ?? StringCache.DecodeString(1793, 52250, 26); }
        public static string GetString1794() { return StringCache.CachedStrings[1794] ?? StringCache.DecodeString(1794, 52276, 11); }
        public static string GetString1795() { return StringCache.CachedStrings[1795] ?? StringCache.DecodeString(1795, 52287, 11); }
        public static string GetString1796() { return StringCache.CachedStrings[1796] ?? StringCache.DecodeString(1796, 52298, 12); }
        /// <summary>
        /// 1797 and 1798 both pass 16, taking the start from 52310 to 52326 and then to 52342.
        /// </summary>
        public static string GetString1797() { return StringCache.CachedStrings[1797] ?? StringCache.DecodeString(1797, 52310, 16); }
        public static string GetString1798() { return StringCache.CachedStrings[1798] ?? StringCache.DecodeString(1798, 52326, 16); }
        public static string GetString1799() { return StringCache.CachedStrings[1799] ?? StringCache.DecodeString(1799, 52342, 11); }
        public static string GetString1800() { return StringCache.CachedStrings[1800] ?? StringCache.DecodeString(1800, 52353, 16); }
        public static string GetString1801() { return StringCache.CachedStrings[1801] ?? StringCache.DecodeString(1801, 52369, 13); }
        public static string GetString1802() { return StringCache.CachedStrings[1802] ?? StringCache.DecodeString(1802, 52382, 13); }
        /// <summary>
        /// 1803 and 1804 pass 3 and 2, stepping from 52395 to 52398 and then to 52400.
        /// </summary>
        public static string GetString1803() { return StringCache.CachedStrings[1803] ?? StringCache.DecodeString(1803, 52395, 3); }
        public static string GetString1804() { return StringCache.CachedStrings[1804] ?? StringCache.DecodeString(1804, 52398, 2); }
        public static string GetString1805() { return StringCache.CachedStrings[1805] ?? StringCache.DecodeString(1805, 52400, 10); }
        public static string GetString1806() { return StringCache.CachedStrings[1806] ?? StringCache.DecodeString(1806, 52410, 10); }
        /// <summary>
        /// This is the last entry of the chain: 52420 + 14 = 52434. The run from 45963 to 52434
        /// totals 6471, which equals the sum of all 351 third arguments here. An entry continuing
        /// the chain after GetString1807 would take 52434 as its second argument and would need a
        /// slot 1808 in CachedStrings.
        /// </summary>
        public static string GetString1807() { return StringCache.CachedStrings[1807] ?? StringCache.DecodeString(1807, 52420, 14); }
    }
}
