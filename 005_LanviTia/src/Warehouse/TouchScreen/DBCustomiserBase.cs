/*
 * Fills a newly created database with layout entities: DbCreated deletes the Entity rows already
 * recorded under the database name and replaces them with copies of one of two static template
 * sets, chosen by the creation type. The copies are committed in two passes. The first pass gives
 * each copy a new Id and records old-to-new Ids in a map. The second pass rewrites the parent
 * links of item-side entries through that map and commits them again, calling a virtual hook on
 * each one first. For the restaurant sample, the seeded entities are then turned into matching
 * location, partner and item rows through the data access provider. Each pass relies on the Ids
 * the previous one left, so the three steps must run in this order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business.Entities;

namespace Warehouse.TouchScreen
{
    /// <summary>
    /// Holds no instance state: both template sets are static and shared by every instance. The
    /// only per-instance behaviour is the OnItemEntityFixed hook, which a derived class can
    /// override to adjust item-side entities during seeding.
    /// </summary>
    class DBCustomiserBase
    {
        /// <summary>
        /// Templates read by DbCreated. Their Id values only serve as keys inside one template set;
        /// they are never stored as they are. DbCreated replaces them and translates item-side
        /// ParentEntityId links into the new Ids. Each set therefore needs unique Ids, because
        /// map.Add throws on a duplicate key. Every item-side parent link must also name an Id in
        /// the same set, or the map lookup throws. The Type strings must match exactly the literals
        /// DbCreated and AddPlacedRows filter on.
        /// </summary>
        static readonly Entity[]
            defBlankEntities = new[]
            {
               new Entity
               {
                   // Minimal set used for both blank database kinds. It has one 2000 by 2000
                   // locations grid, one Location (EntityId 1, at 100,60, size 100 by 60), one
                   // Customer (EntityId 1, Order 0), one 5 by 6 items grid and one Item (EntityId
                   // 1) in cell 0,0. No entry has a ParentEntityId. In DbCreated's second pass
                   // every entry is therefore skipped, either by the type filter or by the
                   // null-parent check. So these five entries are committed once, with only their
                   // Id and DatabaseName changed.
                   Id = 1,
                   EntityId = -1,
                   Type = "LocationsGrid",
                   Width = 2000,
                   Height = 2000
               },
               new Entity
               {
                   Id = 2,
                   EntityId = 1,
                   Type = "Location",
                   X = 100,
                   Y = 60,
                   Width = 100,
                   Height = 60
               },
               new Entity
               {
                   Id = 3,
                   EntityId = 1,
                   Type = "Customer",
                   Order = 0
               },
               new Entity
               {
                   Id = 4,
                   EntityId = -1,
                   Type = "ItemsGrid",
                   Width = 5,
                   Height = 6
               },
               new Entity
               {
                   Id = 5,
                   EntityId = 1,
                   Type = "Item",
                   X = 0,
                   Y = 0
               }},
            defRestEntities = new[]
            {
               new Entity
               {
                   // Restaurant sample set. Location-side entries link by location EntityId. The
                   // LocationGroup entries carry EntityIds 2, 9, 59 and 60, and the LocationsGrid
                   // and Location entries use those same numbers as ParentEntityId. Item-side
                   // entries link by template Id instead: Items and ItemsGrids point at ItemGroup
                   // Ids 1286 to 1295, and the groups Whiskey, Rom and Vodka point at 1286. Grid
                   // sizes match the cells used below them. For example, the parentless 4 by 3
                   // items grid holds the top groups at X 0 to 3 and Y 0 to 1. The 6 by 6 grid
                   // under 1295 holds items at X 0 to 5 and Y 0 to 5.
                   Id = 1216,
                   EntityId = -1,
                   Type = "LocationsGrid",
                   ParentEntityId = 2,
                   Width = 260,
                   Height = 320
               },
               new Entity
               {
                   Id = 1217,
                   EntityId = -1,
                   Type = "LocationsGrid",
                   ParentEntityId = 9,
                   Width = 1100,
                   Height = 700
               },
               new Entity
               {
                   Id = 1218,
                   EntityId = -1,
                   Type = "LocationsGrid",
                   ParentEntityId = 60,
                   Width = 580,
                   Height = 720
               },
               new Entity
               {
                   Id = 1219,
                   EntityId = -1,
                   Type = "LocationsGrid",
                   ParentEntityId = 59,
                   Width = 540,
                   Height = 560
               },
               new Entity
               {
                   Id = 1220,
                   EntityId = -1,
                   Type = "LocationsGrid",
                   Width = 180,
                   Height = 120
               },
               new Entity
               {
                   Id = 1221,
                   EntityId = 2,
                   Type = "LocationGroup",
                   X = 50, Y = 50,
                   Width = 130, Height = 70
               },
               new Entity
               {
                   Id = 1222,
                   EntityId = 9,
                   Type = "LocationGroup",
                   ParentEntityId = 2,
                   X = 80, Y = 240,
                   Width = 220, Height = 80
               },
               new Entity
               {
                   Id = 1223,
                   EntityId = 59,
                   Type = "LocationGroup",
                   ParentEntityId = 2,
                   X = 80, Y = 140,
                   Width = 220, Height = 80
               },
               new Entity
               {
                   Id = 1224,
                   EntityId = 60,
                   Type = "LocationGroup",
                   ParentEntityId = 2,
                   X = 80, Y = 40,
                   Width = 220, Height = 80
               },
               new Entity
               {
                   Id = 1225,
                   EntityId = 38,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 360, Y = 120,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1226,
                   EntityId = 34,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 200, Y = 300,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1227,
                   EntityId = 35,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 200, Y = 390,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1228,
                   EntityId = 36,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 200, Y = 480,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1229,
                   EntityId = 37,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 360, Y = 30,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1230,
                   EntityId = 39,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 360, Y = 210,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1231,
                   EntityId = 44,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 880, Y = 290,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1232,
                   EntityId = 45,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 880, Y = 380,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1233,
                   EntityId = 46,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 880, Y = 470,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1234,
                   EntityId = 43,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 880, Y = 200,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1235,
                   EntityId = 40,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 360, Y = 300,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1236,
                   EntityId = 41,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 360, Y = 390,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1237,
                   EntityId = 42,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 880, Y = 110,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1238,
                   EntityId = 7,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 30, Y = 390,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1239,
                   EntityId = 8,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 30, Y = 480,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1240,
                   EntityId = 26,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 550, Y = 30,
                   Width = 120, Height = 60
               },
               new Entity
               {
                   Id = 1241,
                   EntityId = 6,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 30, Y = 300,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1242,
                   EntityId = 3,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 30, Y = 30,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1243,
                   EntityId = 4,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 30, Y = 120,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1244,
                   EntityId = 5,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 30, Y = 210,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1245,
                   EntityId = 31,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 200, Y = 30,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1246,
                   EntityId = 32,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 200, Y = 120,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1247,
                   EntityId = 33,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 200, Y = 210,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1248,
                   EntityId = 30,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 30, Y = 660,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1249,
                   EntityId = 27,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 710, Y = 30,
                   Width = 120, Height = 60
               },
               new Entity
               {
                   Id = 1250,
                   EntityId = 28,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 880, Y = 30,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1251,
                   EntityId = 29,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 30, Y = 570,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1252,
                   EntityId = 70,
                   Type = "Location",
                   ParentEntityId = 60,
                   X = 190, Y = 30,
                   Width = 80, Height = 100
               },
               new Entity
               {
                   Id = 1253,
                   EntityId = 71,
                   Type = "Location",
                   ParentEntityId = 60,
                   X = 340, Y = 30,
                   Width = 80, Height = 100
               },
               new Entity
               {
                   Id = 1254,
                   EntityId = 72,
                   Type = "Location",
                   ParentEntityId = 60,
                   X = 490, Y = 30,
                   Width = 80, Height = 100
               },
               new Entity
               {
                   Id = 1255,
                   EntityId = 69,
                   Type = "Location",
                   ParentEntityId = 60,
                   X = 40, Y = 30,
                   Width = 80, Height = 100
               },
               new Entity
               {
                   Id = 1256,
                   EntityId = 86,
                   Type = "Location",
                   ParentEntityId = 59,
                   X = 420, Y = 210,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1257,
                   EntityId = 87,
                   Type = "Location",
                   ParentEntityId = 59,
                   X = 420, Y = 300,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1258,
                   EntityId = 88,
                   Type = "Location",
                   ParentEntityId = 59,
                   X = 420, Y = 390,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1259,
                   EntityId = 73,
                   Type = "Location",
                   ParentEntityId = 60,
                   X = 40, Y = 180,
                   Width = 80, Height = 100
               },
               new Entity
               {
                   Id = 1260,
                   EntityId = 78,
                   Type = "Location",
                   ParentEntityId = 60,
                   X = 40, Y = 550,
                   Width = 80, Height = 160
               },
               new Entity
               {
                   Id = 1261,
                   EntityId = 79,
                   Type = "Location",
                   ParentEntityId = 60,
                   X = 290, Y = 620,
                   Width = 210, Height = 90
               },
               new Entity
               {
                   Id = 1262,
                   EntityId = 77,
                   Type = "Location",
                   ParentEntityId = 60,
                   X = 40, Y = 350,
                   Width = 80, Height = 160
               },
               new Entity
               {
                   Id = 1263,
                   EntityId = 74,
                   Type = "Location",
                   ParentEntityId = 60,
                   X = 190, Y = 180,
                   Width = 80, Height = 100
               },
               new Entity
               {
                   Id = 1264,
                   EntityId = 75,
                   Type = "Location",
                   ParentEntityId = 60,
                   X = 340, Y = 180,
                   Width = 80, Height = 100
               },
               new Entity
               {
                   Id = 1265,
                   EntityId = 76,
                   Type = "Location",
                   ParentEntityId = 60,
                   X = 490, Y = 180,
                   Width = 80, Height = 100
               },
               new Entity
               {
                   Id = 1266,
                   EntityId = 85,
                   Type = "Location",
                   ParentEntityId = 59,
                   X = 420, Y = 120,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1267,
                   EntityId = 51,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 1020, Y = 380,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1268,
                   EntityId = 52,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 1020, Y = 470,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1269,
                   EntityId = 53,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 1020, Y = 610,
                   Width = 100, Height = 110
               },
               new Entity
               {
                   Id = 1270,
                   EntityId = 50,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 1020, Y = 290,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1271,
                   EntityId = 47,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 1020, Y = 30,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1272,
                   EntityId = 48,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 1020, Y = 110,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1273,
                   EntityId = 49,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 1020, Y = 200,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1274,
                   EntityId = 57,
                   Type = "Location",
                   ParentEntityId = 9,
                   X = 360, Y = 480,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1275,
                   EntityId = 82,
                   Type = "Location",
                   ParentEntityId = 59,
                   X = 30, Y = 120,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1276,
                   EntityId = 83,
                   Type = "Location",
                   ParentEntityId = 59,
                   X = 30, Y = 30,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1277,
                   EntityId = 84,
                   Type = "Location",
                   ParentEntityId = 59,
                   X = 420, Y = 30,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1278,
                   EntityId = 81,
                   Type = "Location",
                   ParentEntityId = 59,
                   X = 30, Y = 210,
                   Width = 100, Height = 60
               },
               new Entity {
                   Id = 1279,
                   EntityId = 67,
                   Type = "Location",
                   ParentEntityId = 59,
                   X = 30, Y = 480,
                   Width = 100, Height = 60
               },
               new Entity {
                   Id = 1280,
                   EntityId = 68,
                   Type = "Location",
                   ParentEntityId = 59,
                   X = 30, Y = 390,
                   Width = 100, Height = 60
               },
               new Entity {
                   Id = 1281,
                   EntityId = 80,
                   Type = "Location",
                   ParentEntityId = 59,
                   X = 30, Y = 300,
                   Width = 100, Height = 60
               },
               new Entity
               {
                   Id = 1282,
                   EntityId = 309,
                   Type = "Customer",
                   Order = 1
               },
               new Entity
               {
                   Id = 1283,
                   EntityId = 308,
                   Type = "Customer",
                   Order = 3
               },
               new Entity
               {
                   Id = 1284,
                   EntityId = 307,
                   Type = "Customer",
                   Order = 0
               },
               new Entity
               {
                   Id = 1285,
                   EntityId = 310,
                   Type = "Customer",
                   Order = 2
               },
               new Entity
               {
                   Id = 1286,
                   EntityId = -1,
                   Type = "ItemGroup",
                   Name = "Alcoholic",
                   X = 3,
                   Y = 0
               },
               new Entity
               {
                   Id = 1287,
                   EntityId = -1,
                   Type = "ItemGroup",
                   Name = "Energy",
                   X = 2,
                   Y = 1
               },
               new Entity
               {
                   Id = 1288,
                   EntityId = -1,
                   Type = "ItemGroup",
                   Name = "Not alcoholic",
                   X = 1,
                   Y = 1
               },
               new Entity
               {
                   Id = 1289,
                   EntityId = -1,
                   Type = "ItemGroup",
                   Name = "Beer",
                   X = 0,
                   Y = 0
               },
               new Entity
               {
                   Id = 1290,
                   EntityId = -1,
                   Type = "ItemGroup",
                   Name = "Liqueur",
                   X = 1,
                   Y = 0
               },
               new Entity
               {
                   Id = 1291,
                   EntityId = -1,
                   Type = "ItemGroup",
                   Name = "Hot drinks",
                   X = 0,
                   Y = 1
               },
               new Entity
               {
                   Id = 1292,
                   EntityId = -1,
                   Type = "ItemGroup",
                   Name = "Wine",
                   X = 2,
                   Y = 0
               },
               new Entity
               {
                   Id = 1293,
                   EntityId = -1,
                   Type = "ItemGroup",
                   ParentEntityId = 1286,
                   Name = "Whiskey",
                   X = 0,
                   Y = 0
               },
               new Entity
               {
                   Id = 1294,
                   EntityId = -1,
                   Type = "ItemGroup",
                   ParentEntityId = 1286,
                   Name = "Rom",
                   X = 1,
                   Y = 0
               },
               new Entity
               {
                   Id = 1295,
                   EntityId = -1,
                   Type = "ItemGroup",
                   ParentEntityId = 1286,
                   Name = "Vodka",
                   X = 2,
                   Y = 0
               },
               new Entity
               {
                   Id = 1296,
                   EntityId = -1,
                   Type = "ItemsGrid",
                   Width = 4,
                   Height = 3
               },
               new Entity
               {
                   Id = 1297,
                   EntityId = -1,
                   Type = "ItemsGrid",
                   ParentEntityId = 1289,
                   Width = 6,
                   Height = 5
               },
               new Entity
               {
                   Id = 1298,
                   EntityId = -1,
                   Type = "ItemsGrid",
                   ParentEntityId = 1290,
                   Width = 5,
                   Height = 4
               },
               new Entity
               {
                   Id = 1299,
                   EntityId = -1,
                   Type = "ItemsGrid",
                   ParentEntityId = 1286,
                   Width = 3,
                   Height = 2
               },
               new Entity
               {
                   Id = 1300,
                   EntityId = -1,
                   Type = "ItemsGrid",
                   ParentEntityId = 1287,
                   Width = 5,
                   Height = 3
               },
               new Entity
               {
                   Id = 1301,
                   EntityId = -1,
                   Type = "ItemsGrid",
                   ParentEntityId = 1288,
                   Width = 5,
                   Height = 3
               },
               new Entity
               {
                   Id = 1302,
                   EntityId = -1,
                   Type = "ItemsGrid",
                   ParentEntityId = 1293,
                   Width = 5,
                   Height = 5
               },
               new Entity
               {
                   Id = 1303,
                   EntityId = -1,
                   Type = "ItemsGrid",
                   ParentEntityId = 1294,
                   Width = 3,
                   Height = 2
               },
               new Entity
               {
                   Id = 1304,
                   EntityId = -1,
                   Type = "ItemsGrid",
                   ParentEntityId = 1292,
                   Width = 5,
                   Height = 6
               },
               new Entity
               {
                   Id = 1305,
                   EntityId = -1,
                   Type = "ItemsGrid",
                   ParentEntityId = 1291,
                   Width = 5,
                   Height = 5
               },
               new Entity
               {
                   Id = 1306,
                   EntityId = -1,
                   Type = "ItemsGrid",
                   ParentEntityId = 1295,
                   Width = 6,
                   Height = 6
               },
               new Entity
               {
                   Id = 1307,
                   EntityId = -1,
                   Type = "ItemsGrid",
                   ParentEntityId = 1290,
                   Width = 5,
                   Height = 6
               },
               new Entity
               {
                   Id = 1308,
                   EntityId = 120,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 0,
                   Y =
               4,
                   Icon =
               @"Pictures 131x60\diebels.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1309,
                   EntityId = 116,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 2,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\carlton-gold.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1310,
                   EntityId = 121,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 1,
                   Y =
               4,
                   Icon =
               @"Pictures 131x60\dommelsch.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1311,
                   EntityId = 78,
                   Type = "Item",
                   ParentEntityId = 1288,
                   X = 2,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\coca-cola-light.jpg",
                   Color = new Business.ColorSetting(167, 15, 17)
               },
               new Entity
               {
                   Id = 1312,
                   EntityId = 117,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 3,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\marathon.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1313,
                   EntityId = 36,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 1,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\blue-labatt.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1314,
                   EntityId = 118,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 4,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\cristal.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1315,
                   EntityId = 119,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 5,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\crown-lager.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1316,
                   EntityId = 35,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 0,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\anchor.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1317,
                   EntityId = 122,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 2,
                   Y =
               4,
                   Icon =
               @"Pictures 131x60\fosters.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1318,
                   EntityId = 79,
                   Type = "Item",
                   ParentEntityId = 1288,
                   X = 3,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\coca-cola-light-09.jpg",
                   Color = new Business.ColorSetting(167, 15, 17)
               },
               new Entity
               {
                   Id = 1319,
                   EntityId = 80,
                   Type = "Item",
                   ParentEntityId = 1288,
                   X = 4,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\coca-cola-zero.jpg",
                   Color = new Business.ColorSetting(167, 15, 17)
               },
               new Entity
               {
                   Id = 1320,
                   EntityId = 123,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 3,
                   Y =
               4,
                   Icon =
               @"Pictures 131x60\mcFarland.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1321,
                   EntityId = 125,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 5,
                   Y =
               4,
                   Icon =
               @"Pictures 131x60\OBlight.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1322,
                   EntityId = 126,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 4,
                   Y =
               4,
                   Icon =
               @"Pictures 131x60\Porter.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1323,
                   EntityId = 34,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 5,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\bass.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1324,
                   EntityId = 5,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 1,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\carlsberg.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1325,
                   EntityId = 4,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 0,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\amstel.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1326,
                   EntityId = 217,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 2,
                   Y =
               4,
                   Icon =
               @"Pictures 131x60\tchibo-exl.jpg"
               },
               new Entity
               {
                   Id = 1327,
                   EntityId = 8,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 4,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\murphys.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1328,
                   EntityId = 7,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 3,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\heineken.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1329,
                   EntityId = 6,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 2,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\gold.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1330,
                   EntityId = 213,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 3,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\spetema.jpg"
               },
               new Entity
               {
                   Id = 1331,
                   EntityId = 212,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 2,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\segafredo.jpg"
               },
               new Entity
               {
                   Id = 1332,
                   EntityId = 211,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 1,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\nestle-nespresso.jpg"
               },
               new Entity
               {
                   Id = 1333,
                   EntityId = 216,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 1,
                   Y =
               4,
                   Icon =
               @"Pictures 131x60\tchibo.jpg"
               },
               new Entity
               {
                   Id = 1334,
                   EntityId = 215,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 0,
                   Y =
               4,
                   Icon =
               @"Pictures 131x60\tasters-choice.jpg"
               },
               new Entity
               {
                   Id = 1335,
                   EntityId = 214,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 4,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\starbucks.jpg"
               },
               new Entity
               {
                   Id = 1336,
                   EntityId = 30,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 1,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\grolsch.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1337,
                   EntityId = 27,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 0,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\habermann.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1338,
                   EntityId = 19,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 5,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\guinness.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1339,
                   EntityId = 33,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 4,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\corona.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1340,
                   EntityId = 32,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 3,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\hoegaarden.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1341,
                   EntityId = 31,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 2,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\leffe.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1342,
                   EntityId = 11,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 1,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\staropramen.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1343,
                   EntityId = 10,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 0,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\becks.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1344,
                   EntityId = 9,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 5,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\starobrno.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1345,
                   EntityId = 14,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 4,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\tuborg.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1346,
                   EntityId = 13,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 3,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\sterling.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1347,
                   EntityId = 12,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 2,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\stella-artois.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1348,
                   EntityId = 77,
                   Type = "Item",
                   ParentEntityId = 1288,
                   X = 1,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\coca-cola-koffein-free.jpg",
                   Color = new Business.ColorSetting(167, 15, 17)
               },
               new Entity
               {
                   Id = 1349,
                   EntityId = 143,
                   Type = "Item",
                   ParentEntityId = 1290,
                   X = 4,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\galliano.jpg"
               },
               new Entity
               {
                   Id = 1350,
                   EntityId = 144,
                   Type = "Item",
                   ParentEntityId = 1290,
                   X = 0,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\jagermeister.jpg"
               },
               new Entity
               {
                   Id = 1351,
                   EntityId = 145,
                   Type = "Item",
                   ParentEntityId = 1290,
                   X = 1,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\kahlua.jpg"
               },
               new Entity
               {
                   Id = 1352,
                   EntityId = 140,
                   Type = "Item",
                   ParentEntityId = 1290,
                   X = 1,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\coantreau.jpg"
               },
               new Entity
               {
                   Id = 1353,
                   EntityId = 141,
                   Type = "Item",
                   ParentEntityId = 1290,
                   X = 2,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\drambuie.jpg"
               },
               new Entity
               {
                   Id = 1354,
                   EntityId = 142,
                   Type = "Item",
                   ParentEntityId = 1290,
                   X = 3,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\frangelico.jpg"
               },
               new Entity
               {
                   Id = 1355,
                   EntityId = 149,
                   Type = "Item",
                   ParentEntityId = 1290,
                   X = 0,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\sambuca.jpg"
               },
               new Entity
               {
                   Id = 1356,
                   EntityId = 150,
                   Type = "Item",
                   ParentEntityId = 1290,
                   X = 1,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\sheridans.jpg"
               },
               new Entity
               {
                   Id = 1357,
                   EntityId = 151,
                   Type = "Item",
                   ParentEntityId = 1290,
                   X = 2,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\southern-comfort.jpg"
               },
               new Entity
               {
                   Id = 1358,
                   EntityId = 146,
                   Type = "Item",
                   ParentEntityId = 1290,
                   X = 2,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\malibu.jpg"
               },
               new Entity
               {
                   Id = 1359,
                   EntityId = 147,
                   Type = "Item",
                   ParentEntityId = 1290,
                   X = 3,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\marie-brizard.jpg"
               },
               new Entity
               {
                   Id = 1360,
                   EntityId = 148,
                   Type = "Item",
                   ParentEntityId = 1290,
                   X = 4,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\pilavas_ouzo.jpg"
               },
               new Entity
               {
                   Id = 1361,
                   EntityId = 3,
                   Type = "Item",
                   ParentEntityId = 1289,
                   X = 0,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\almus.jpg",
                   Color = new Business.ColorSetting(248, 190, 3)
               },
               new Entity
               {
                   Id = 1362,
                   EntityId = 224,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 1,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\dom-perignon.jpg"
               },
               new Entity
               {
                   Id = 1363,
                   EntityId = 137,
                   Type = "Item",
                   ParentEntityId = 1290,
                   X = 3,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\baileys.jpg"
               },
               new Entity
               {
                   Id = 1364,
                   EntityId = 138,
                   Type = "Item",
                   ParentEntityId = 1290,
                   X = 4,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\bols.jpg"
               },
               new Entity
               {
                   Id = 1365,
                   EntityId = 139,
                   Type = "Item",
                   ParentEntityId = 1290,
                   X = 0,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\carolans.jpg"
               },
               new Entity
               {
                   Id = 1366,
                   EntityId = 134,
                   Type = "Item",
                   ParentEntityId = 1290,
                   X = 0,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\absente.jpg"
               },
               new Entity
               {
                   Id = 1367,
                   EntityId = 135,
                   Type = "Item",
                   ParentEntityId = 1290,
                   X = 1,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\after-shock.jpg"
               },
               new Entity
               {
                   Id = 1368,
                   EntityId = 136,
                   Type = "Item",
                   ParentEntityId = 1290,
                   X = 2,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\amaretto.jpg"
               },
               new Entity
               {
                   Id = 1369,
                   EntityId = 152,
                   Type = "Item",
                   ParentEntityId = 1290,
                   X = 3,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\tia-maria.jpg"
               },
               new Entity
               {
                   Id = 1370,
                   EntityId = 88,
                   Type = "Item",
                   ParentEntityId = 1288,
                   X = 2,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\Kinley-tonic-water.jpg",
                   Color = new Business.ColorSetting(167, 15, 17)
               },
               new Entity
               {
                   Id = 1371,
                   EntityId = 89,
                   Type = "Item",
                   ParentEntityId = 1288,
                   X = 3,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\Schweppes.jpg",
                   Color = new Business.ColorSetting(167, 15, 17)
               },
               new Entity
               {
                   Id = 1372,
                   EntityId = 90,
                   Type = "Item",
                   ParentEntityId = 1288,
                   X = 4,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\Sprite.jpg",
                   Color = new Business.ColorSetting(167, 15, 17)
               },
               new Entity
               {
                   Id = 1373,
                   EntityId = 75,
                   Type = "Item",
                   ParentEntityId = 1287,
                   X = 2,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\XTC.jpg"
               },
               new Entity
               {
                   Id = 1374,
                   EntityId = 86,
                   Type = "Item",
                   ParentEntityId = 1288,
                   X = 0,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\florina.jpg",
                   Color = new Business.ColorSetting(167, 15, 17)
               },
               new Entity
               {
                   Id = 1375,
                   EntityId = 87,
                   Type = "Item",
                   ParentEntityId = 1288,
                   X = 1,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\Kinley-bitter-lemon.jpg",
                   Color = new Business.ColorSetting(167, 15, 17)
               },
               new Entity
               {
                   Id = 1376,
                   EntityId = 84,
                   Type = "Item",
                   ParentEntityId = 1288,
                   X = 3,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\fanta-mango.jpg",
                   Color = new Business.ColorSetting(167, 15, 17)
               },
               new Entity
               {
                   Id = 1377,
                   EntityId = 85,
                   Type = "Item",
                   ParentEntityId = 1288,
                   X = 4,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\fanta-orange.jpg",
                   Color = new Business.ColorSetting(167, 15, 17)
               },
               new Entity
               {
                   Id = 1378,
                   EntityId = 76,
                   Type = "Item",
                   ParentEntityId = 1288,
                   X = 0,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\coca-cola.jpg",
                   Color = new Business.ColorSetting(167, 15, 17)
               },
               new Entity
               {
                   Id = 1379,
                   EntityId = 81,
                   Type = "Item",
                   ParentEntityId = 1288,
                   X = 0,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\fanta-blood-orange.jpg",
                   Color = new Business.ColorSetting(167, 15, 17)
               },
               new Entity
               {
                   Id = 1380,
                   EntityId = 82,
                   Type = "Item",
                   ParentEntityId = 1288,
                   X = 1,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\fanta-lemon.jpg",
                   Color = new Business.ColorSetting(167, 15, 17)
               },
               new Entity
               {
                   Id = 1381,
                   EntityId = 83,
                   Type = "Item",
                   ParentEntityId = 1288,
                   X = 2,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\fanta-light-orange.jpg",
                   Color = new Business.ColorSetting(167, 15, 17)
               },
               new Entity
               {
                   Id = 1382,
                   EntityId = 66,
                   Type = "Item",
                   ParentEntityId = 1287,
                   X = 3,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\mad-bat.jpg"
               },
               new Entity
               {
                   Id = 1383,
                   EntityId = 67,
                   Type = "Item",
                   ParentEntityId = 1287,
                   X = 4,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\monster.jpg"
               },
               new Entity
               {
                   Id = 1384,
                   EntityId = 68,
                   Type = "Item",
                   ParentEntityId = 1287,
                   X = 0,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\nutrim.jpg"
               },
               new Entity
               {
                   Id = 1385,
                   EntityId = 63,
                   Type = "Item",
                   ParentEntityId = 1287,
                   X = 0,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\bullit.jpg"
               },
               new Entity
               {
                   Id = 1386,
                   EntityId = 64,
                   Type = "Item",
                   ParentEntityId = 1287,
                   X = 1,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\cult.jpg"
               },
               new Entity
               {
                   Id = 1387,
                   EntityId = 65,
                   Type = "Item",
                   ParentEntityId = 1287,
                   X = 2,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\isostar.jpg"
               },
               new Entity
               {
                   Id = 1388,
                   EntityId = 72,
                   Type = "Item",
                   ParentEntityId = 1287,
                   X = 4,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\scorpion.jpg"
               },
               new Entity
               {
                   Id = 1389,
                   EntityId = 73,
                   Type = "Item",
                   ParentEntityId = 1287,
                   X = 0,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\shark.jpg"
               },
               new Entity
               {
                   Id = 1390,
                   EntityId = 74,
                   Type = "Item",
                   ParentEntityId = 1287,
                   X = 1,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\XS.jpg"
               },
               new Entity
               {
                   Id = 1391,
                   EntityId = 69,
                   Type = "Item",
                   ParentEntityId = 1287,
                   X = 1,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\power-horce.jpg"
               },
               new Entity
               {
                   Id = 1392,
                   EntityId = 70,
                   Type = "Item",
                   ParentEntityId = 1287,
                   X = 2,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\red-bull.jpg"
               },
               new Entity
               {
                   Id = 1393,
                   EntityId = 71,
                   Type = "Item",
                   ParentEntityId = 1287,
                   X = 3,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\rox.jpg"
               },
               new Entity
               {
                   Id = 1394,
                   EntityId = 210,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 0,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\nescafe-frappe.jpg"
               },
               new Entity
               {
                   Id = 1395,
                   EntityId = 171,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 0,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\grey-goose.jpg"
               },
               new Entity
               {
                   Id = 1396,
                   EntityId = 170,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 4,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\flirt.jpg"
               },
               new Entity
               {
                   Id = 1397,
                   EntityId = 169,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 3,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\finlandia.jpg"
               },
               new Entity
               {
                   Id = 1398,
                   EntityId = 174,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 3,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\imperia.jpg"
               },
               new Entity
               {
                   Id = 1399,
                   EntityId = 173,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 2,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\ikon.jpg"
               },
               new Entity
               {
                   Id = 1400,
                   EntityId = 172,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 1,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\iceberg.jpg"
               },
               new Entity
               {
                   Id = 1401,
                   EntityId = 165,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 4,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\cristall.jpg"
               },
               new Entity
               {
                   Id = 1402,
                   EntityId = 164,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 3,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\blavod.jpg"
               },
               new Entity
               {
                   Id = 1403,
                   EntityId = 163,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 2,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\bialoveiska.jpg"
               },
               new Entity
               {
                   Id = 1404,
                   EntityId = 168,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 2,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\eristoff.jpg"
               },
               new Entity
               {
                   Id = 1405,
                   EntityId = 167,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 1,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\doctors.jpg"
               },
               new Entity
               {
                   Id = 1406,
                   EntityId = 166,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 0,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\danzka.jpg"
               },
               new Entity
               {
                   Id = 1407,
                   EntityId = 175,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 4,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\level.jpg"
               },
               new Entity
               {
                   Id = 1408,
                   EntityId = 184,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 3,
                   Y =
               4,
                   Icon =
               @"Pictures 131x60\savoy.jpg"
               },
               new Entity
               {
                   Id = 1409,
                   EntityId = 183,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 2,
                   Y =
               4,
                   Icon =
               @"Pictures 131x60\ruski-standart.jpg"
               },
               new Entity
               {
                   Id = 1410,
                   EntityId = 182,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 1,
                   Y =
               4,
                   Icon =
               @"Pictures 131x60\red-army.jpg"
               },
               new Entity
               {
                   Id = 1411,
                   EntityId = 187,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 1,
                   Y =
               5,
                   Icon =
               @"Pictures 131x60\sobieski.jpg"
               },
               new Entity
               {
                   Id = 1412,
                   EntityId = 186,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 0,
                   Y =
               5,
                   Icon =
               @"Pictures 131x60\smirnoff.jpg"
               },
               new Entity
               {
                   Id = 1413,
                   EntityId = 185,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 4,
                   Y =
               4,
                   Icon =
               @"Pictures 131x60\skyy.jpg"
               },
               new Entity
               {
                   Id = 1414,
                   EntityId = 178,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 2,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\pearl.jpg"
               },
               new Entity
               {
                   Id = 1415,
                   EntityId = 177,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 1,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\o2.jpg"
               },
               new Entity
               {
                   Id = 1416,
                   EntityId = 176,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 0,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\mary-jane.jpg"
               },
               new Entity
               {
                   Id = 1417,
                   EntityId = 181,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 0,
                   Y =
               4,
                   Icon =
               @"Pictures 131x60\rasputin.jpg"
               },
               new Entity
               {
                   Id = 1418,
                   EntityId = 180,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 4,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\putinka.jpg"
               },
               new Entity
               {
                   Id = 1419,
                   EntityId = 179,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 3,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\pushkin.jpg"
               },
               new Entity
               {
                   Id = 1420,
                   EntityId = 162,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 1,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\belvedere.jpg"
               },
               new Entity
               {
                   Id = 1421,
                   EntityId = 257,
                   Type = "Item",
                   ParentEntityId = 1293,
                   X = 2,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\cardhu.jpg"
               },
               new Entity
               {
                   Id = 1422,
                   EntityId = 256,
                   Type = "Item",
                   ParentEntityId = 1293,
                   X = 1,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\canadian-special-old.jpg"
               },
               new Entity
               {
                   Id = 1423,
                   EntityId = 255,
                   Type = "Item",
                   ParentEntityId = 1293,
                   X = 0,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\canadian-mist.jpg"
               },
               new Entity
               {
                   Id = 1424,
                   EntityId = 260,
                   Type = "Item",
                   ParentEntityId = 1293,
                   X = 0,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\craggnamore.jpg"
               },
               new Entity
               {
                   Id = 1425,
                   EntityId = 259,
                   Type = "Item",
                   ParentEntityId = 1293,
                   X = 4,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\compass-box.jpg"
               },
               new Entity
               {
                   Id = 1426,
                   EntityId = 258,
                   Type = "Item",
                   ParentEntityId = 1293,
                   X = 3,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\chivas-regal.jpg"
               },
               new Entity
               {
                   Id = 1427,
                   EntityId = 251,
                   Type = "Item",
                   ParentEntityId = 1293,
                   X = 1,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\black-velvet.jpg"
               },
               new Entity
               {
                   Id = 1428,
                   EntityId = 250,
                   Type = "Item",
                   ParentEntityId = 1293,
                   X = 0,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\black-rush.jpg"
               },
               new Entity
               {
                   Id = 1429,
                   EntityId = 249,
                   Type = "Item",
                   ParentEntityId = 1293,
                   X = 4,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\black-ram.jpg"
               },
               new Entity
               {
                   Id = 1430,
                   EntityId = 254,
                   Type = "Item",
                   ParentEntityId = 1293,
                   X = 4,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\canadian-club.jpg"
               },
               new Entity
               {
                   Id = 1431,
                   EntityId = 253,
                   Type = "Item",
                   ParentEntityId = 1293,
                   X = 3,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\bushmills.jpg"
               },
               new Entity
               {
                   Id = 1432,
                   EntityId = 252,
                   Type = "Item",
                   ParentEntityId = 1293,
                   X = 2,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\bowmore.jpg"
               },
               new Entity
               {
                   Id = 1433,
                   EntityId = 261,
                   Type = "Item",
                   ParentEntityId = 1293,
                   X = 1,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\cutty-sark.jpg"
               },
               new Entity
               {
                   Id = 1434,
                   EntityId = 248,
                   Type = "Item",
                   ParentEntityId = 1293,
                   X = 3,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\blackladder.jpg"
               },
               new Entity
               {
                   Id = 1435,
                   EntityId = 155,
                   Type = "Item",
                   ParentEntityId = 1294,
                   X = 2,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\havana-club.jpg"
               },
               new Entity
               {
                   Id = 1436,
                   EntityId = 154,
                   Type = "Item",
                   ParentEntityId = 1294,
                   X = 1,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\captain-morgan.jpg"
               },
               new Entity
               {
                   Id = 1437,
                   EntityId = 161,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 0,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\absolut.jpg"
               },
               new Entity
               {
                   Id = 1438,
                   EntityId = 246,
                   Type = "Item",
                   ParentEntityId = 1293,
                   X = 1,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\ballantines.jpg"
               },
               new Entity
               {
                   Id = 1439,
                   EntityId = 247,
                   Type = "Item",
                   ParentEntityId = 1293,
                   X = 2,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\black-bottle.jpg"
               },
               new Entity
               {
                   Id = 1440,
                   EntityId = 264,
                   Type = "Item",
                   ParentEntityId = 1293,
                   X = 4,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\dimple.jpg"
               },
               new Entity
               {
                   Id = 1441,
                   EntityId = 263,
                   Type = "Item",
                   ParentEntityId = 1293,
                   X = 3,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\dewars.jpg"
               },
               new Entity
               {
                   Id = 1442,
                   EntityId = 262,
                   Type = "Item",
                   ParentEntityId = 1293,
                   X = 2,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\dalwhinnie.jpg"
               },
               new Entity
               {
                   Id = 1443,
                   EntityId = 153,
                   Type = "Item",
                   ParentEntityId = 1294,
                   X = 0,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\bacardi.jpg"
               },
               new Entity
               {
                   Id = 1444,
                   EntityId = 266,
                   Type = "Item",
                   ParentEntityId = 1293,
                   X = 1,
                   Y =
               4,
                   Icon =
               @"Pictures 131x60\edradour.jpg"
               },
               new Entity
               {
                   Id = 1445,
                   EntityId = 265,
                   Type = "Item",
                   ParentEntityId = 1293,
                   X = 0,
                   Y =
               4,
                   Icon =
               @"Pictures 131x60\early-times.jpg"
               },
               new Entity
               {
                   Id = 1446,
                   EntityId = 243,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 0,
                   Y =
               5,
                   Icon =
               @"Pictures 131x60\vinas-del-vero.jpg"
               },
               new Entity
               {
                   Id = 1447,
                   EntityId = 242,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 4,
                   Y =
               4,
                   Icon =
               @"Pictures 131x60\tokaji.jpg"
               },
               new Entity
               {
                   Id = 1448,
                   EntityId = 241,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 3,
                   Y =
               4,
                   Icon =
               @"Pictures 131x60\todor-estates.jpg"
               },
               new Entity
               {
                   Id = 1449,
                   EntityId = 196,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 1,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\bueno.jpg"
               },
               new Entity
               {
                   Id = 1450,
                   EntityId = 195,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 0,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\borique.jpg"
               },
               new Entity
               {
                   Id = 1451,
                   EntityId = 244,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 1,
                   Y =
               5,
                   Icon =
               @"Pictures 131x60\wren-oaks.jpg"
               },
               new Entity
               {
                   Id = 1452,
                   EntityId = 237,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 4,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\rheinhessen.jpg"
               },
               new Entity
               {
                   Id = 1453,
                   EntityId = 236,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 3,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\portvein.jpg"
               },
               new Entity
               {
                   Id = 1454,
                   EntityId = 235,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 2,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\persona.jpg"
               },
               new Entity
               {
                   Id = 1455,
                   EntityId = 240,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 2,
                   Y =
               4,
                   Icon =
               @"Pictures 131x60\tears-of-vine.jpg"
               },
               new Entity
               {
                   Id = 1456,
                   EntityId = 239,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 1,
                   Y =
               4,
                   Icon =
               @"Pictures 131x60\solaris.jpg"
               },
               new Entity
               {
                   Id = 1457,
                   EntityId = 238,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 0,
                   Y =
               4,
                   Icon =
               @"Pictures 131x60\rkaciteli.jpg"
               },
               new Entity
               {
                   Id = 1458,
                   EntityId = 197,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 2,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\cafe-de-colombia.jpg"
               },
               new Entity
               {
                   Id = 1459,
                   EntityId = 206,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 1,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\melitta.jpg"
               },
               new Entity
               {
                   Id = 1460,
                   EntityId = 205,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 0,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\mauro.jpg"
               },
               new Entity
               {
                   Id = 1461,
                   EntityId = 204,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 4,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\lavazza-39.jpg"
               },
               new Entity
               {
                   Id = 1462,
                   EntityId = 209,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 4,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\nescafe-classic.jpg"
               },
               new Entity
               {
                   Id = 1463,
                   EntityId = 208,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 3,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\musetti.jpg"
               },
               new Entity
               {
                   Id = 1464,
                   EntityId = 207,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 2,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\mocca-bella.jpg"
               },
               new Entity
               {
                   Id = 1465,
                   EntityId = 200,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 0,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\gusto.jpg"
               },
               new Entity
               {
                   Id = 1466,
                   EntityId = 199,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 4,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\ellite-cafe.jpg"
               },
               new Entity
               {
                   Id = 1467,
                   EntityId = 198,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 3,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\domino.jpg"
               },
               new Entity
               {
                   Id = 1468,
                   EntityId = 203,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 3,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\lavazza.jpg"
               },
               new Entity
               {
                   Id = 1469,
                   EntityId = 202,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 2,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\jacobs.jpg"
               },
               new Entity
               {
                   Id = 1470,
                   EntityId = 201,
                   Type = "Item",
                   ParentEntityId = 1291,
                   X = 1,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\illy.jpg"
               },
               new Entity
               {
                   Id = 1471,
                   EntityId = 234,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 1,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\orfila.jpg"
               },
               new Entity
               {
                   Id = 1472,
                   EntityId = 194,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 5,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\zubrowka.jpg"
               },
               new Entity
               {
                   Id = 1473,
                   EntityId = 220,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 2,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\chateau-leboeuf.jpg"
               },
               new Entity
               {
                   Id = 1474,
                   EntityId = 219,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 1,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\brick-angel.jpg"
               },
               new Entity
               {
                   Id = 1475,
                   EntityId = 218,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 0,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\beaujolais-villages.jpg"
               },
               new Entity
               {
                   Id = 1476,
                   EntityId = 190,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 4,
                   Y =
               5,
                   Icon =
               @"Pictures 131x60\ursus.jpg"
               },
               new Entity
               {
                   Id = 1477,
                   EntityId = 189,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 3,
                   Y =
               5,
                   Icon =
               @"Pictures 131x60\symphony.jpg"
               },
               new Entity
               {
                   Id = 1478,
                   EntityId = 188,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 2,
                   Y =
               5,
                   Icon =
               @"Pictures 131x60\stoli4naq.jpg"
               },
               new Entity
               {
                   Id = 1479,
                   EntityId = 193,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 5,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\zone.jpg"
               },
               new Entity
               {
                   Id = 1480,
                   EntityId = 192,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 5,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\znaps.jpg"
               },
               new Entity
               {
                   Id = 1481,
                   EntityId = 191,
                   Type = "Item",
                   ParentEntityId = 1295,
                   X = 5,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\vox.jpg"
               },
               new Entity
               {
                   Id = 1482,
                   EntityId = 221,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 3,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\clos-buval.jpg"
               },
               new Entity
               {
                   Id = 1483,
                   EntityId = 230,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 2,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\mehandjiisko.jpg"
               },
               new Entity
               {
                   Id = 1484,
                   EntityId = 229,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 1,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\lalande.jpg"
               },
               new Entity
               {
                   Id = 1485,
                   EntityId = 228,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 0,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\hengst.jpg"
               },
               new Entity
               {
                   Id = 1486,
                   EntityId = 233,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 0,
                   Y =
               3,
                   Icon =
               @"Pictures 131x60\no-mans-land.jpg"
               },
               new Entity
               {
                   Id = 1487,
                   EntityId = 232,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 4,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\merryvale.jpg"
               },
               new Entity
               {
                   Id = 1488,
                   EntityId = 231,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 3,
                   Y =
               2,
                   Icon =
               @"Pictures 131x60\merakliisko.jpg"
               },
               new Entity
               {
                   Id = 1489,
                   EntityId = 245,
                   Type = "Item",
                   ParentEntityId = 1293,
                   X = 0,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\balblair.jpg"
               },
               new Entity
               {
                   Id = 1490,
                   EntityId = 223,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 0,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\corrido.jpg"
               },
               new Entity
               {
                   Id = 1491,
                   EntityId = 222,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 4,
                   Y =
               0,
                   Icon =
               @"Pictures 131x60\cloudy-bay.jpg"
               },
               new Entity
               {
                   Id = 1492,
                   EntityId = 227,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 4,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\gurdjaani.jpg"
               },
               new Entity
               {
                   Id = 1493,
                   EntityId = 226,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 3,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\guimaraens.jpg"
               },
               new Entity
               {
                   Id = 1494,
                   EntityId = 225,
                   Type = "Item",
                   ParentEntityId = 1292,
                   X = 2,
                   Y =
               1,
                   Icon =
               @"Pictures 131x60\don-melchor.jpg"
               }};

        /// <summary>
        /// Reseeds the layout entities for the database called name. First the existing rows for
        /// that name are removed. Then the template set for type is copied, committed and relinked.
        /// For RestaurantSample, matching location, partner and item rows are also added. For a
        /// creation type not handled by the switch, the method still deletes the existing rows and
        /// then returns without adding anything. OnItemEntityFixed runs once for every item-side
        /// copy that has a parent, between that copy's first and second commit.
        /// </summary>
        public void DbCreated(string name, Warehouse.Data.CreateDatabaseType type)
        {
            // Reset on the shared StaticEntity before any Entity rows are read, deleted or
            // committed below. This way the Get, Delete and CommitChanges calls that follow all
            // run after the change.
            Entity.StaticEntity.DatabaseProfile = string.Empty;

            // Only rows whose DatabaseName equals name exactly are deleted, so entities of other
            // databases stay. ToArray collects the matches before the first Delete, so the loop
            // walks a fixed snapshot rather than a sequence being changed under it. This step
            // comes before the switch, so an unhandled type still clears the old rows.
            foreach (var entry in Entity.Get(true).Where(e => e.DatabaseName == name).ToArray())
                Entity.Delete(entry.Id);

            // Left unassigned until the switch. Every case either assigns it or returns, so the
            // code after the switch always has a template array to copy.
            Entity[] entities;
            // Maps the creation type to a template set. The sample type gets the full restaurant
            // layout, the two blank types share the minimal set, and anything else stops here.
            switch (type)
            {
                // The only case whose entities later reach AddPlacedRows. The check after the
                // loops compares type with this same value.
                case Data.CreateDatabaseType.RestaurantSample: entities = defRestEntities; break;
                // Falls through to the next label, so both blank kinds seed the same five entities
                // and neither adds location, partner or item rows afterwards.
                case Data.CreateDatabaseType.BlankDatabase:
                // BlankDatabaseMaximumRecycling is handled exactly like BlankDatabase here. The
                // seeded entities do not depend on which of the two was requested.
                case Data.CreateDatabaseType.BlankDatabaseMaximumRecycling: entities = defBlankEntities; break;
                // An unhandled type leaves the database with no layout entities for this name,
                // because the deletion above has already run.
                default: return;
            }

            // Both loops below overwrite Id, DatabaseName, ParentEntityId and Icon on each element
            // of this new array. The static templates are read again on every later call, and the
            // map only works if they still carry their original template Ids. So the rewriting is
            // done on the objects Clone returned, and the static arrays themselves are not
            // assigned to.
            entities = entities.Select(e => (Entity) e.Clone()).ToArray();

            // Maps each template Id to the Id its copy has after the first commit. For example,
            // the "Beer" group's 1289 maps to whatever Id its copy received. Only the second pass
            // reads it, to translate item-side ParentEntityId values.
            var map = new Dictionary<long, long>();

            // First pass. Every copy is committed under the new database name with its template
            // ParentEntityId still in place, so item-side entries are briefly stored pointing at
            // template numbers. All copies must be committed before any link is rewritten, because
            // a child may come before or after its parent in the array. For example, "Whiskey"
            // (1293) comes after "Alcoholic" (1286), but the items under "Whiskey" come much
            // later. The map is therefore complete only after this loop ends.
            foreach (var entry in entities)
            {
                // Kept before Id is overwritten, since the template Id is the key the map needs.
                var id = entry.Id;
                // Each copy is committed with Id -1 rather than its template number. The code then
                // takes the value Id holds after CommitChanges as the copy's stored Id. Template
                // numbers such as 1216 or 1 never reach the database as row Ids.
                entry.Id = -1;
                // Ties the copy to the database being seeded. The deletion at the start of the
                // next DbCreated call for the same name selects rows by this value.
                entry.DatabaseName = name;
                // After this call the code treats entry.Id as the stored row's Id: the next line
                // records it in the map, and AddPlacedRows later matches on it.
                entry.CommitChanges();
                // Add throws on a repeated key. Each template set uses every Id once (1 to 5 for
                // the blank set, 1216 to 1494 for the sample set), so each copy gets exactly one
                // entry.
                map.Add(id, entry.Id);
            }

            // Second pass. It runs only after every copy has a new Id, so every parent named by an
            // item-side entry already has its entry in the map.
            foreach (var entry in entities)
            {
                // Only item-side entries have their parents translated. Location-side
                // ParentEntityId values name location EntityIds (2, 9, 59, 60), which match the
                // LocationGroup entries' EntityId rather than any entity's Id. They must stay as
                // they are; passing 9 through the map would throw, because no template has Id 9.
                // Customers and LocationsGrid entries are skipped for the same reason, or because
                // they have no parent.
                if (entry.Type != "Item" && entry.Type != "ItemGroup" && entry.Type != "ItemsGrid")
                    continue;

                // Top-level item groups such as "Beer" (1289) and the parentless items grid (1296)
                // keep the state they were committed with in the first pass. Their Icon is not
                // rewritten, and the hook is not called for them.
                if (entry.ParentEntityId is null)
                    continue;

                // Template icon paths use a backslash. A path of the form "Pictures
                // 131x60\name.jpg" becomes "Pictures 131x60/name.jpg" where the separator is a
                // forward slash, and is unchanged on Windows. AddPlacedRows later reads this same
                // rewritten value. Without the rewrite, GetFileNameWithoutExtension on a
                // slash-separated platform would return the whole string minus ".jpg", since a
                // backslash is not a separator there.
                if (entry.Icon != null)
                    entry.Icon = entry.Icon.Replace('\\', System.IO.Path.DirectorySeparatorChar);

                // The hook sees the copy with its new Id, its Icon already rewritten, and its
                // ParentEntityId still holding the template parent, such as 1289. Any change the
                // override makes to the entity is saved by the commit that follows. An override
                // that replaces ParentEntityId has that value passed through the map on the next
                // line, so it must be a template Id present in the map.
                OnItemEntityFixed(entry);

                // Worked case: an item whose template parent is 1289 gets the new Id of the "Beer"
                // group's copy. The "Whiskey" group's parent 1286 becomes the new Id of
                // "Alcoholic". A parent value missing from the map makes the indexer throw
                // KeyNotFoundException, which ends DbCreated with the later entries not yet
                // relinked.
                entry.ParentEntityId = map[entry.ParentEntityId.Value];
                // Second commit of the same entity, this time with the translated parent.
                // Item-side entries with a parent are stored twice; all other entries only once.
                entry.CommitChanges();
            }

            // Must run after the second pass. AddPlacedRows looks up each item's parent group by
            // matching the parent's new Id against ParentEntityId. Before relinking, items still
            // hold template parents like 1289 while the groups already carry new Ids, so the First
            // call there would find no match and throw.
            if (type == Data.CreateDatabaseType.RestaurantSample)
                AddPlacedRows(entities);
        }

        /// <summary>
        /// The restaurant set places locations, customers and items by their ids, so the new
        /// database gets them in their plainest form: named by their id (items by their icon's
        /// file), each item a service (so it sells without stock) in the item group the layout
        /// shows it in.
        /// </summary>
        static void AddPlacedRows(Entity[] entities)
        {
            // All location, partner and item rows below go through this provider. Each row's Id is
            // taken from the entity's EntityId, so the layout entities and the rows they place
            // share those numbers.
            var provider = Business.BusinessDomain.DataAccessProvider;
            // LocationsGrid entries are excluded by the type filter, so only the four groups and
            // the individual locations become rows. For example, the group with EntityId 9 is
            // added as "9" with IsGroup true, and the location with EntityId 38 is added as "38"
            // with IsGroup false.
            foreach (var entry in entities.Where(e => e.Type == "Location" || e.Type == "LocationGroup"))
                provider.AddUpdateLocation(new Location { Id = entry.EntityId, Name = entry.EntityId.ToString(), IsGroup = entry.Type == "LocationGroup" });
            // The four sample customers, with EntityIds 307 to 310, become partners named "307" to
            // "310". Their Order values play no part here.
            foreach (var entry in entities.Where(e => e.Type == "Customer"))
                provider.AddUpdatePartner(new Partner { Id = entry.EntityId, Name = entry.EntityId.ToString() });
            // Only Item entries are handled here. ItemGroup entries produce no rows of their own;
            // their names only become part of each item's group path.
            foreach (var entry in entities.Where(e => e.Type == "Item"))
            {
                // Starts as null, and concatenating null adds nothing, so each step puts the
                // group's name and one PathSeparator in front of what is already there. The
                // finished path therefore ends with a separator.
                string path = null;
                // Walks from the item's group up to the top. For an item under "Whiskey" (parent
                // 1286), the first step gives "Whiskey" followed by the separator, and the second
                // gives "Alcoholic", the separator, "Whiskey" and the separator. "Alcoholic" has
                // no parent, so FirstOrDefault compares every Id with null, finds none, and
                // returns null, which ends the loop. First, not FirstOrDefault, is used for the
                // starting group, because every sample item has a parent present in the array.
                for (var group = entities.First(e => e.Id == entry.ParentEntityId); group != null; group = entities.FirstOrDefault(e => e.Id == group.ParentEntityId))
                    path = group.Name + ItemsGroup.PathSeparator + path;
                // The item's name is the icon's file name without folder or extension, so an icon
                // of the form "Pictures 131x60/name.jpg" gives "name". GroupId comes from the
                // group returned by EnsureByPath for the path built above, using the shared
                // ItemsGroup cache. The item Id is the entity's EntityId, for example 120 for the
                // first beer item.
                provider.AddUpdateItem(new Item { Id = entry.EntityId, Name = System.IO.Path.GetFileNameWithoutExtension(entry.Icon), Type = ItemType.Service, GroupId = ItemsGroup.EnsureByPath(path, ItemsGroup.Cache).Id });
            }
        }

        /// <summary>
        /// Called once for each Item, ItemGroup or ItemsGrid copy that has a parent, in array
        /// order, inside DbCreated's second pass. The base version leaves the entity unchanged.
        /// </summary>
        protected virtual void OnItemEntityFixed(Entity entity) { }
    }
}
