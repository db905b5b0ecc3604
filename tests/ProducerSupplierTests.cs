/*
 * Exercises the producer and supplier side of the DataBase layer on fresh databases. It covers
 * companies, product types and the "Any" sub type each one gets, links from companies to product
 * sub types, supplier types and sub types, and rating systems with product ratings. Besides return
 * values, the tests pin down which deletes are refused while other tables still refer to a row.
 * They also pin which name checks ignore case: company names compare exactly, while product type
 * and sub type names do not. Several inserts signal a duplicate with 0 or -1 instead of an id, and
 * the tests rely on that difference.
 */
using DataBase;
using Xunit;

namespace Tests
{
    public class ProducerSupplierTests
    {
        [Fact]
        public void CompaniesAreAddedUpdatedListedAndDeleted()
        {
            var connection = Db.Fresh();
            var companies = new TblProdSupp(connection);
            long producer = companies.Insert("Zeta Wines", "Ann", "Owner", 1, 0, 1);
            // The fifth argument is the supplier flag. GetSuppliers lists beta Trade and, after
            // the update sets its flag to 1, Alpha, sorted without regard to case.
            long supplier = companies.Insert("beta Trade", "Bo", "Buyer", 2, 1, 1);
            long other = companies.Insert("Alpha", "Cy", "Clerk", 3, 0, 1);
            Assert.True(companies.IsExistCompanyName("Alpha"));
            Assert.False(companies.IsExistCompanyName("alpha"));
            // Passing an id leaves that row out of the check, so "Alpha" clashes for producer but
            // not for Alpha's own row. The check is case sensitive.
            Assert.False(companies.IsExistCompanyName("Alpha", other));
            Assert.True(companies.IsExistCompanyName("Alpha", producer));

            Assert.True(companies.Update("Alpha", "Cy", "Boss", 3, 1, other, 1, "also sells"));
            Assert.Equal("Boss", Db.Scalar(connection, "SELECT ContactTitle FROM TblProdSupp WHERE ProdSuppID = " + other));
            Assert.Equal(new[] { "Alpha", "beta Trade" }, Db.Column(companies.GetSuppliers().Tables["Suppliers"], "CompanyName"));

            long wine = new TblProdType(connection).Insert("Wine");
            // AnyKey gives the id of the "Any" sub type that Wine received when it was inserted.
            long anyWine = new TblProdSubType(connection).AnyKey(wine);
            new TblProdPSType(connection).Insert(anyWine, producer);
            new TblProdPSType(connection).Insert(anyWine, supplier);
            // Only Zeta Wines both has a sub type link and has its supplier flag at 0. Setting
            // that flag to 1 with UpdateProducerSupplier drops it from the list.
            Assert.Equal(new[] { "Zeta Wines" }, Db.Column(companies.GetProducers().Tables["Producers"], "CompanyName"));

            Assert.True(companies.UpdateProducerSupplier(producer, 1));
            Assert.Empty(companies.GetProducers().Tables["Producers"].Rows);

            new TblSDPS(connection).Insert(1, supplier, 1);
            new TblStockItem(connection).Insert(other, 6, "10.5", "2026-01-01", "", 1, 1);
            // A company still named in TblSDPS or TblStockItem is not available. Producer has only
            // a TblProdPSType link, so it stays available and can be deleted.
            Assert.False(companies.isAvailable(supplier));
            Assert.False(companies.isAvailable(other));
            Assert.True(companies.isAvailable(producer));
            Assert.True(companies.Delete(producer));
            Assert.Equal(2, Db.Count(connection, "TblProdSupp"));
        }

        [Fact]
        public void EachProductTypeGetsItsOwnAny()
        {
            var connection = Db.Fresh();
            var types = new TblProdType(connection);
            var subTypes = new TblProdSubType(connection);
            long wine = types.Insert("Wine");
            long beer = types.Insert("Beer");
            // Product type names clash without regard to case, and the duplicate gives 0.
            Assert.Equal(0, types.Insert("wine"));
            long anyBeer = subTypes.AnyKey(beer);
            // Each type gets its own Any, and Beer's is made later, so its id is larger. Inserting
            // "Any" for Beer again returns that existing id.
            Assert.True(anyBeer > subTypes.AnyKey(wine));
            Assert.Equal(anyBeer, subTypes.Insert("Any", beer));
            Assert.Equal(beer, TblProdType.GetProdTypeIdByName("Beer", connection));
            Assert.Equal(beer, TblProdType.GetProdTypeIdByName("beer", connection));
            // The lookup ignores case and creates a name it does not find, and the new Cider also
            // gets its own Any sub type.
            long cider = TblProdType.GetProdTypeIdByName("Cider", connection);
            Assert.Equal(new[] { "Beer", "Cider", "Wine" }, Db.Column(types.SelectEdit(), "ProdType"));
            Assert.True(subTypes.AnyKey(cider) > 0);
        }

        [Fact]
        public void ProductTypeIsDeletedOnlyWithNothingButAny()
        {
            var connection = Db.Fresh();
            var types = new TblProdType(connection);
            var subTypes = new TblProdSubType(connection);
            long wine = types.Insert("Wine");
            long beer = types.Insert("Beer");
            // Sub type names clash across types and without regard to case, so "ale" under Wine
            // gives -1 even after Ale has moved to Beer.
            long ale = subTypes.Insert("Ale", wine);
            Assert.True(subTypes.Update("Ale", beer, ale));
            Assert.Equal(-1, subTypes.Insert("ale", wine));
            Assert.False(types.Delete(0));
            Assert.False(types.Delete(wine));
            // Beer still owns Ale, and its Any sub type cannot be deleted on its own.
            Assert.False(types.Delete(beer));
            Assert.False(subTypes.Delete(subTypes.AnyKey(beer)));

            Assert.True(subTypes.Delete(ale));
            // Once Ale is gone Beer can be deleted, and its Any sub type goes with it, which
            // leaves Wine as the only type.
            Assert.True(types.Delete(beer));
            Assert.Equal(0, Db.Count(connection, "TblProdSubType WHERE ProdTypeID = " + beer));
            Assert.Equal(1, Db.Count(connection, "TblProdType"));
        }

        [Fact]
        public void ProductSubTypeLinksAreStoredOnceUpdatedAndDeleted()
        {
            var connection = Db.Fresh();
            var links = new TblProdPSType(connection);
            // Arguments are sub type, then company. A stored link gives 1 and a repeated one gives
            // 0.
            Assert.Equal(1, links.Insert(5, 1));
            Assert.Equal(0, links.Insert(5, 1));
            links.Insert(6, 2);
            // Update replaces company 1's sub type with 7. Company 3 had no link, yet afterwards
            // it has one with sub type 8, which the count of three below also shows.
            Assert.True(links.Update(7, 1));
            Assert.True(links.Update(8, 3));
            Assert.Equal(7L, Db.Scalar(connection, "SELECT ProdSubTypeID FROM TblProdPSType WHERE ProdSuppID = 1"));
            Assert.Equal(8L, Db.Scalar(connection, "SELECT ProdSubTypeID FROM TblProdPSType WHERE ProdSuppID = 3"));

            // The (1, 5) link was already replaced, yet the call still reports true and all three
            // rows remain.
            Assert.True(links.DeleteByProdSupp(1, 5));
            Assert.Equal(3, Db.Count(connection, "TblProdPSType"));
            Assert.True(links.DeleteByProdSupp(1, 7));
            // Without a sub type, every link of company 3 is removed, leaving only (6, 2).
            Assert.True(links.DeleteByProdSupp(3));
            Assert.Equal(1, Db.Count(connection, "TblProdPSType"));
        }

        [Fact]
        public void SupplierTypesAndSubTypesKeepTheirNamesAndLinks()
        {
            var connection = Db.Fresh();
            var types = new TblSupType(connection);
            long agent = types.Insert("Agent");
            long shop = types.Insert("shop");
            // A repeated supplier type name gives 0. A rename clashing with another row is
            // refused, while a row keeping its own name or changing only its case is accepted.
            Assert.Equal(0, types.Insert("Agent"));
            Assert.Equal(new[] { "Agent", "shop" }, Db.Column(types.SelectEdit(), "Name"));
            Assert.False(types.Update("Agent", shop));
            Assert.True(types.Update("Agent", agent));
            Assert.True(types.Update("Shop", shop));
            Assert.Equal(shop, TblSupType.GetSupTypeIdByName("Shop", connection));

            var subTypes = new TblSuppSubType(connection);
            long local = subTypes.Insert("Local");
            long web = subTypes.Insert("Web");
            Assert.Equal(0, subTypes.Insert("Web"));
            Assert.Equal(new[] { "Local", "Web" }, Db.Column(subTypes.SelectEdit(), "Name"));
            Assert.False(subTypes.Update("Web", local));
            Assert.True(subTypes.Update("Local", local));
            Assert.Equal(web, TblSuppSubType.GetSupSubTypeIDByName("Web", connection));

            var links = new TblSupplierType(connection);
            // Arguments are sub type, type and company. A stored link gives 1 and a repeated one
            // gives 0, and a linked type or sub type cannot be deleted.
            Assert.Equal(1, links.Insert(local, agent, 9));
            Assert.Equal(0, links.Insert(local, agent, 9));
            Assert.False(types.Delete(agent));
            Assert.False(subTypes.Delete(local));
            // Update takes sub type, company and type, a different order from Insert. It moves
            // company 9's link to Web and Shop, which frees Agent and Local and blocks Shop.
            Assert.True(links.Update(web, 9, shop));
            Assert.False(types.Delete(shop));
            Assert.True(types.Delete(agent));
            Assert.True(subTypes.Delete(local));
            // With company 9's links gone, Shop and Web can be deleted as well.
            Assert.True(links.DeleteByProdSupp(9));
            Assert.True(types.Delete(shop));
            Assert.True(subTypes.Delete(web));
            Assert.Equal(0, Db.Count(connection, "TblSupType") + Db.Count(connection, "TblSuppSubType"));
        }

        [Fact]
        public void RatingSystemsAndProductRatings()
        {
            var connection = Db.Fresh();
            var systems = new TblRatingSystem(connection);
            // A stored rating system gives 1 and an existing name gives 0.
            Assert.Equal(1, systems.Insert("Points", 50, 100, "p"));
            Assert.Equal(0, systems.Insert("Points", 1, 5, "*"));
            systems.Insert("Stars", 1, 5, "*");
            // Arguments are name, minimum, maximum and id. Renaming system 1 to "Stars", which
            // system 2 holds, is refused.
            Assert.True(systems.Update_Cex("Points", 0, 20, 1));
            Assert.Equal(20L, Db.Scalar(connection, "SELECT MaxValue FROM TblRatingSystem WHERE RatingSysID = 1"));
            Assert.False(systems.Update_Cex("Stars", 0, 20, 1));
            // SortedSelectEdit returns a DataSet whose table is named after TblRatingSystem.
            Assert.Equal(new[] { "Points", "Stars" }, Db.Column(systems.SortedSelectEdit().Tables["TblRatingSystem"], "Name"));

            var ratings = new TblProdRating(connection);
            Assert.True(ratings.Insert(4, 18, 1, "2026-01-01", "fine"));
            // A second rating with the same product, score and system is refused even though its
            // date and note differ.
            Assert.False(ratings.Insert(4, 18, 1, "2026-02-02", "again"));
            long id = (long)Db.Scalar(connection, "SELECT ProdRatingID FROM TblProdRating");
            Assert.Equal("fine", ratings.getProdRatingById(id)["Note"]);
            // getProdRatingById gives null for an id with no row.
            Assert.Null(ratings.getProdRatingById(id + 1));
            Assert.True(ratings.Update(4, 19, 1, "2026-03-03", "better", id));
            Assert.Equal(19L, ratings.getProdRatingById(id)["Rating"]);
            // A rating system still used by a product rating cannot be deleted, but after that
            // rating is removed it can.
            Assert.False(systems.Delete(1));

            ratings.Delete(id);
            Assert.Equal(0, Db.Count(connection, "TblProdRating"));
            Assert.True(systems.Delete(1));
        }
    }
}
