/*
 * Exercises the drink side of the DataBase layer on a fresh database per test. It covers super
 * types, types, super drinks, drinks, packings and packs, food matches, varieties, ratings,
 * supplier links and stock items. Most results are read back with plain SQL through Db.Scalar and
 * Db.Count, so the tests pin what is actually stored and not only the return values. Keys passed
 * as bare numbers such as 1 or 4 often name rows that were never inserted in the referenced table,
 * and those inserts are still expected to succeed.
 */
using System.Globalization;
using System.Threading;
using DataBase;
using Xunit;

namespace Tests
{
    public class DrinkTests
    {
        [Fact]
        public void DrinkSuperTypesAreWritten()
        {
            var connection = Db.Fresh();
            var superTypes = new TblDrinkSuperType(connection);
            Assert.True(superTypes.Insert("Wine"));
            superTypes.Insert("Beer");
            // In a fresh database the first super type gets id 1, which is why the query can use
            // that id.
            Assert.Equal("Wine", Db.Scalar(connection, "SELECT Name FROM TblDrinkSuperType WHERE DrinkSuperTypeID = 1"));
            // The apostrophe in "Red's wine" must come through the update intact.
            superTypes.Update("Red's wine", 1);
            Assert.Equal("Red's wine", Db.Scalar(connection, "SELECT Name FROM TblDrinkSuperType WHERE DrinkSuperTypeID = 1"));
            superTypes.Delete(1);
            // Once id 1 is gone only Beer remains, so a query with no WHERE clause reads it.
            Assert.Equal("Beer", Db.Scalar(connection, "SELECT Name FROM TblDrinkSuperType"));
        }

        [Fact]
        public void DrinkTypesAreUniqueListedPerSuperTypeAndKeptWhileUsed()
        {
            var connection = Db.Fresh();
            var types = new TblDrinkType(connection);
            long red = types.Insert("red", 1);
            types.Insert("White", 1);
            types.Insert("Lager", 2);
            // Type names are unique across all super types and regardless of case: "RED" under
            // super type 2 clashes with "red" under 1, so Insert gives -1.
            Assert.Equal(-1, types.Insert("RED", 2));
            // SelectEdit lists only the types of the given super type, sorted by name without
            // regard to case.
            Assert.Equal(new[] { "red", "White" }, Db.Column(types.SelectEdit(1), "Name"));
            // "white" clashes with "White" when case is ignored, so the rename is refused.
            Assert.False(types.Update("white", red));
            // The overload with a super type also moves the row: red, renamed Rosé, moves to super
            // type 2 and then back to 1.
            Assert.True(types.Update("Rosé", 2, red));
            Assert.Equal(new[] { "Lager", "Rosé" }, Db.Column(types.SelectEdit(2), "Name"));
            Assert.True(types.Update("Rosé", 1, red));
            Assert.Equal(new[] { "Rosé", "White" }, Db.Column(types.SelectEdit(1), "Name"));

            // Reference turns true once a super drink uses the type, and from then on Delete
            // refuses it.
            Assert.False(types.Reference(red));
            new TblSuperDrink(connection).Insert(red, "Tavel", "", 2);
            Assert.True(types.Reference(red));
            Assert.False(types.Delete(red));
        }

        [Fact]
        public void DrinksAreAddedUpdatedAndDeleted()
        {
            var connection = Db.Fresh();
            var superDrinks = new TblSuperDrink(connection);
            // The first argument is the drink type. After the update below, both super drinks have
            // type 4, which DeleteByDrinkType(4) relies on.
            long tavel = superDrinks.Insert(3, "Tavel", "dry", 1);
            long other = superDrinks.Insert(4, "Porto", "", 1);
            Assert.True(superDrinks.Update(4, "Tavel rosé", "dry", 1, tavel));
            Assert.Equal("Tavel rosé", Db.Scalar(connection, "SELECT Name FROM TblSuperDrink WHERE SuperDrinkID = " + tavel));

            var drinks = new TblDrink(connection);
            long strong = drinks.Insert(13.5f, tavel, 2020, 5, 2024, 2030, 120m, "cellar", "note", 0);
            // The overload without a leading float stores Alcohol as NULL, which reads back as
            // DBNull.
            long plain = drinks.Insert(other, 2019, 6, 2023, 2029, 80m, "shelf", "", 0);
            // 13.5 is exact as a float, so SQLite returns exactly 13.5 as a double.
            Assert.Equal(13.5, Db.Scalar(connection, "SELECT Alcohol FROM TblDrink WHERE DrinkID = " + strong));
            Assert.IsType<System.DBNull>(Db.Scalar(connection, "SELECT Alcohol FROM TblDrink WHERE DrinkID = " + plain));
            Assert.True(drinks.UpdateAlcohol(12f, plain));
            Assert.Equal(12.0, Db.Scalar(connection, "SELECT Alcohol FROM TblDrink WHERE DrinkID = " + plain));
            Assert.True(drinks.Update(14.5f, tavel, 2021, 4, 2025, 2031, 130m, "rack", "n", 0, strong));
            Assert.Equal(14.5, Db.Scalar(connection, "SELECT Alcohol FROM TblDrink WHERE DrinkID = " + strong));
            // Updating through the overload without alcohol writes NULL again, which clears the 12
            // set by UpdateAlcohol.
            Assert.True(drinks.Update(other, 2019, 6, 2023, 2029, 90m, "shelf", "", 0, plain));
            Assert.IsType<System.DBNull>(Db.Scalar(connection, "SELECT Alcohol FROM TblDrink WHERE DrinkID = " + plain));
            Assert.Equal(90.0, Db.Scalar(connection, "SELECT PriceNow FROM TblDrink WHERE DrinkID = " + plain));

            Assert.True(drinks.Delete(plain));
            Assert.Equal(1, Db.Count(connection, "TblDrink"));
            // Both super drinks now have type 4, so the table ends up empty.
            superDrinks.DeleteByDrinkType(4);
            Assert.Equal(0, Db.Count(connection, "TblSuperDrink"));
        }

        [Fact]
        public void FractionalPricesAreStoredUnderACommaCulture()
        {
            var connection = Db.Fresh();
            var drinks = new TblDrink(connection);
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under da-DK the decimal separator is a comma. A price turned into SQL text with the
            // thread culture would read "120,5", so the asserts require the exact values through
            // both Insert and both Update overloads.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("da-DK");
            try
            {
                long strong = drinks.Insert(13.5f, 1, 2020, 5, 2024, 2030, 120.5m, "cellar", "", 0);
                long plain = drinks.Insert(1, 2019, 6, 2023, 2029, 80.25m, "shelf", "", 0);
                Assert.Equal(120.5, Db.Scalar(connection, "SELECT PriceNow FROM TblDrink WHERE DrinkID = " + strong));
                Assert.Equal(80.25, Db.Scalar(connection, "SELECT PriceNow FROM TblDrink WHERE DrinkID = " + plain));
                drinks.Update(14.5f, 1, 2021, 4, 2025, 2031, 130.75m, "rack", "", 0, strong);
                drinks.Update(1, 2019, 6, 2023, 2029, 90.5m, "shelf", "", 0, plain);
                Assert.Equal(130.75, Db.Scalar(connection, "SELECT PriceNow FROM TblDrink WHERE DrinkID = " + strong));
                Assert.Equal(90.5, Db.Scalar(connection, "SELECT PriceNow FROM TblDrink WHERE DrinkID = " + plain));
            }
            finally
            {
                // The thread culture is restored in finally, so later tests on this thread keep
                // the original culture even when an assert fails.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void PackingsAndPacks()
        {
            var connection = Db.Fresh();
            var packings = new TblPacking(connection);
            long bottle = packings.Insert("Bottle", 1);
            long magnum = packings.Insert("Magnum", 1);
            packings.Insert("Can", 2);
            // Packing names clash across groups too: "Bottle" under group 2 gives -1, and renaming
            // Magnum to "Can" is refused.
            Assert.Equal(-1, packings.Insert("Bottle", 2));
            Assert.Equal(new[] { "Bottle", "Magnum" }, Db.Column(packings.SelectEdit(1), "Name"));
            Assert.False(packings.Update("Can", magnum));
            Assert.True(packings.Update("Jeroboam", magnum));

            var packs = new TblDrinkPack(connection);
            long pack = packs.Insert(bottle, 7, 12, 0);
            packs.Insert(magnum, 7, 1, 0);
            long kept = packs.Insert(magnum, 8, 2, 0);
            // A packing used by a pack cannot be deleted, but once its only pack is gone it can.
            Assert.False(packings.Delete(bottle));
            Assert.True(packs.Update(bottle, 7, 12, 3, pack));
            // The fourth argument of Update ends up in StockOut.
            Assert.Equal(3L, Db.Scalar(connection, "SELECT StockOut FROM TblDrinkPack WHERE DrinkPackID = " + pack));
            Assert.True(packs.Delete(pack));
            Assert.True(packings.Delete(bottle));
            // Trace: the packs are (bottle, 7), (magnum, 7) and (magnum, 8). The first was deleted
            // above, so DeleteByDrink(7) removes (magnum, 7) and only kept remains.
            Assert.True(packs.DeleteByDrink(7));
            Assert.Equal(kept, Db.Scalar(connection, "SELECT DrinkPackID FROM TblDrinkPack"));
        }

        [Fact]
        public void FoodMatchesAndVarietiesArePairedOnce()
        {
            var connection = Db.Fresh();
            var foods = new TblFoodMatch(connection);
            long fish = foods.Insert("Fish");
            long cheese = foods.Insert("Cheese");
            Assert.Equal(-1, foods.Insert("Fish"));
            var pairings = new TblDrinkFood(connection);
            pairings.Insert(1, fish);
            // A duplicate pairing is not stored again: four inserts leave three rows.
            pairings.Insert(1, fish);
            pairings.Insert(1, cheese);
            pairings.Insert(2, cheese);
            Assert.Equal(3, Db.Count(connection, "TblDrinkFood"));
            Assert.True(foods.Reference(fish));
            pairings.Delete(1, fish);
            // Reference turns false once fish's only pairing is removed.
            Assert.False(foods.Reference(fish));
            // This removes (1, cheese) and leaves (2, cheese) as the one remaining row.
            pairings.DeleteByDrink(1);
            Assert.Equal(1, Db.Count(connection, "TblDrinkFood"));

            var varieties = new TblDrinkVariousVal(connection);
            long merlot = varieties.Insert("Merlot");
            Assert.Equal(-1, varieties.Insert("MERLOT"));
            var links = new TblDrinkVarious(connection);
            // A link gives 1 when stored and -1 for the same pair again. Variety names clash
            // without regard to case, as "MERLOT" shows.
            Assert.Equal(1, links.Insert(1, merlot));
            Assert.Equal(-1, links.Insert(1, merlot));
            // A variety still linked to a drink cannot be deleted.
            Assert.False(varieties.Delete(merlot));
            links.Delete(1, merlot);
            Assert.True(varieties.Delete(merlot));
            Assert.Equal(0, Db.Count(connection, "TblDrinkVarious") + Db.Count(connection, "TblDrinkVariousVal"));
        }

        [Fact]
        public void DrinkRatings()
        {
            var connection = Db.Fresh();
            var ratings = new TblDrinkRating(connection);
            Assert.True(ratings.Insert(1, 90, "2026-01-01", "good", 1, "A"));
            // The first argument is the drink. This row matches the first in drink and score and
            // is refused, while the row scored 80 is stored.
            Assert.False(ratings.Insert(1, 90, "2026-02-02", "good", 1, "B"));
            ratings.Insert(1, 80, "2026-01-01", "", 1, "B");
            ratings.Insert(2, 70, "2026-01-01", "", 1, "C");
            Assert.Equal("good", ratings.getRatingById(1)["Note"]);
            // getRatingById returns a row indexed by column name, or null when no rating has that
            // id.
            Assert.Null(ratings.getRatingById(9));
            Assert.True(ratings.Update(1, 95, "2026-03-03", "better", 1, "A+", 1));
            // SQLite integers read back as long, hence 95L.
            Assert.Equal(95L, ratings.getRatingById(1)["Rating"]);
            // A failed update leaves the connection usable.
            Db.Scalar(connection, "CREATE TRIGGER refuse BEFORE UPDATE ON TblDrinkRating BEGIN SELECT RAISE(ABORT, 'refused'); END");
            // The trigger aborts every update of the table, so Update has to report false instead
            // of throwing.
            Assert.False(ratings.Update(1, 99, "2026-04-04", "", 1, "A", 1));
            Assert.True(ratings.Delete(1));
            Assert.True(ratings.DeleteByDrink(1));
            // Trace: the ratings are 1 (drink 1), 2 (drink 1) and 3 (drink 2). Delete(1) and
            // DeleteByDrink(1) leave only 3.
            Assert.Equal(3L, Db.Scalar(connection, "SELECT RatingID FROM TblDrinkRating"));
        }

        [Fact]
        public void DrinkSuppliersAndTheDefault()
        {
            var connection = Db.Fresh();
            var drinkSuppliers = new TblDrinkProdSupp(connection);
            drinkSuppliers.Insert(4, 1);
            drinkSuppliers.Insert(4, 1);
            drinkSuppliers.Insert(5, 1);
            // The repeated (4, 1) is not stored again.
            Assert.Equal(2, Db.Count(connection, "TblDrinkProdSupp"));
            // Delete takes the drink first and the supplier second, the reverse of Insert, so this
            // removes the pair inserted as (4, 1) and leaves supplier 5.
            Assert.True(drinkSuppliers.Delete(1, 4));
            Assert.Equal(5L, Db.Scalar(connection, "SELECT ProdSuppID FROM TblDrinkProdSupp"));

            var links = new TblSDPS(connection);
            links.Insert(1, 4, 1);
            // Arguments are super drink, supplier and default flag. (1, 4, 0) repeats a pair
            // already stored and is not added even though its flag differs.
            links.Insert(1, 4, 0);
            links.Insert(1, 7, 0);
            links.Insert(1, 9, 0);
            links.Insert(2, 7, 1);
            Assert.Equal(3, Db.Count(connection, "TblSDPS WHERE SuperDrinkID = 1"));
            // SetDefault makes supplier 7 the only default of super drink 1, clearing the flag on
            // supplier 4.
            links.SetDefault(7, 1);
            Assert.Equal(7L, Db.Scalar(connection, "SELECT ProdSuppID FROM TblSDPS WHERE SuperDrinkID = 1 AND ISDefault = 1"));
            Assert.Equal(1, Db.Count(connection, "TblSDPS WHERE SuperDrinkID = 1 AND ISDefault = 1"));
            Assert.True(links.DeleteByProdSupp(4));
            // Of the four rows, only (1, 4) had supplier 4, so three remain.
            Assert.Equal(3, Db.Count(connection, "TblSDPS"));
        }

        [Fact]
        public void StockItemsWithAndWithoutSupplier()
        {
            var connection = Db.Fresh();
            var stock = new TblStockItem(connection);
            // The first argument is the supplier, and -1 stores it as NULL just as
            // InsertNullProdSuppID does. The last two arguments act as drink and packing, as
            // DeleteByDrink and DeleteByPacking show.
            stock.Insert(4, 6, "10.5", "2026-01-01", "", 1, 1);
            stock.Insert(-1, 3, "8", "2026-01-02", "", 1, 2);
            Assert.True(stock.InsertNullProdSuppID(2, 7.5f, "2026-01-03", "", 2, 3));
            Assert.Equal(2, Db.Count(connection, "TblStockItem WHERE ProdSuppID IS NULL"));
            // Row 1 loses supplier 4 and gets NULL, while row 2 changes from NULL to supplier 5.
            Assert.True(stock.Update(-1, 6, "11", "2026-01-04", "moved", 1, 1, 1));
            Assert.True(stock.Update(5, 3, "8", "2026-01-02", "", 1, 2, 2));
            Assert.Equal(5L, Db.Scalar(connection, "SELECT ProdSuppID FROM TblStockItem WHERE StockID = 2"));

            // No row has supplier 4 any more, yet Delete still reports true and the count stays at
            // 3.
            Assert.True(stock.Delete(4, 2));
            Assert.Equal(3, Db.Count(connection, "TblStockItem"));
            Assert.True(stock.Delete(-1, 1));
            Assert.True(stock.Delete(5, 2));
            stock.Insert(4, 1, "9", "2026-02-01", "", 3, 4);
            stock.Insert(4, 1, "9", "2026-02-01", "", 4, 5);
            stock.Insert(6, 1, "9", "2026-02-01", "", 5, 6);
            // Trace: before these calls only row 3 is left from earlier (drink 2, packing 3).
            // DeleteByDrink(2) removes it, DeleteByProd(4) removes the two new rows with supplier
            // 4, and DeleteByPacking(6) removes the last one.
            Assert.True(stock.DeleteByDrink(2));
            Assert.True(stock.DeleteByProd(4));
            Assert.Equal(1, Db.Count(connection, "TblStockItem"));
            Assert.True(stock.DeleteByPacking(6));
            Assert.Equal(0, Db.Count(connection, "TblStockItem"));
        }
    }
}
