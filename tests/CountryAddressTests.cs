/*
 * Exercises TblCountry and TblAddress on fresh databases from Db.Fresh, and runs the
 * DataBaseExample program twice in one folder. The tests pin down several return values: Insert
 * gives 0 for a country name already stored and Update gives false for one. Listing is expected to
 * sort names without regard to case. A country named by an address cannot be deleted by name or by
 * id, and address lookups match the whole address text.
 */
using DataBase;
using Xunit;

namespace Tests
{
    public class CountryAddressTests
    {
        [Fact]
        public void ExampleAddsCountriesAndListsThemSorted()
        {
            // The example opens its database before it touches a DataBase class.
            string dir = Programs.NewFolder();
            // The second run finds the cellar.db left by the first, so Chile is refused and all
            // three names are still listed. Lowercase "france" sorts after "Denmark", which shows
            // the order ignores case.
            Assert.Equal("Chile\nDenmark\nfrance\n", Programs.Run("DataBaseExample.exe", "france Denmark Chile", dir));
            Assert.Equal("Chile is already there.\nChile\nDenmark\nfrance\n", Programs.Run("DataBaseExample.exe", "Chile", dir));
        }

        [Fact]
        public void CountriesAreAddedOnceAndListedWithoutRegardToCase()
        {
            var connection = Db.Fresh();
            var countries = new TblCountry(connection);
            Assert.True(countries.Insert("france") > 0);
            countries.Insert("Denmark");
            long chile = countries.Insert("Chile");
            // A duplicate name gives 0 instead of a new id.
            Assert.Equal(0, countries.Insert("Chile"));
            Assert.Equal(new[] { "Chile", "Denmark", "france" }, Db.Column(countries.SelectEdit(), "Name"));
            Assert.Equal(new[] { "Chile", "Denmark", "france" }, Db.Column(countries.SortedSelectEdit().Tables["TblCountry"], "Name"));

            Assert.True(countries.Update("Chili", chile));
            // Renaming Chile's row to a name another row already holds is refused.
            Assert.False(countries.Update("Denmark", chile));
            Assert.Equal("Chili", Db.Scalar(connection, "SELECT Name FROM TblCountry WHERE CountryID = " + chile));
        }

        [Fact]
        public void CountryInUseByAnAddressIsKept()
        {
            var connection = Db.Fresh();
            var countries = new TblCountry(connection);
            long denmark = countries.Insert("Denmark");
            long chile = countries.Insert("Chile");
            countries.Insert("Peru");
            // The address names its country by the text "Denmark" and not by id, and that alone is
            // enough for both Delete overloads to refuse Denmark.
            new TblAddress(connection).Insert("Vej 1", "Denmark", "1", "2", "h", "e", "3");

            Assert.False(countries.Delete("Denmark"));
            Assert.False(countries.Delete(denmark));
            Assert.True(countries.Delete("Peru"));
            Assert.True(countries.Delete(chile));
            // Reference must leave the database writable.
            Assert.True(countries.Insert("Norway") > 0);
            Assert.Equal(new[] { "Denmark", "Norway" }, Db.Column(countries.SelectEdit(), "Name"));
        }

        [Fact]
        public void AddressesAreAddedUpdatedAndFound()
        {
            var connection = Db.Fresh();
            var addresses = new TblAddress(connection);
            long id = addresses.Insert("Vej 1", "Denmark", "1", "2", "h", "e", "3");
            long other = addresses.Insert("Calle 2", "Chile", "4", "5", "h", "e", "6");
            Assert.NotEqual(id, other);
            Assert.True(addresses.ContainsAdress("Vej 1"));
            // Only a full match counts: "Vej" is a prefix of "Vej 1", yet it gives false, and
            // GetIDByAdress gives 0 when nothing matches.
            Assert.False(addresses.ContainsAdress("Vej"));
            Assert.Equal(other, addresses.GetIDByAdress("Calle 2"));
            Assert.Equal(0, addresses.GetIDByAdress("nowhere"));

            Assert.True(addresses.Update("Vej 9", "Norway", "7", "8", "h2", "e2", "9", id));
            Assert.Equal("Norway", Db.Scalar(connection, "SELECT Country FROM TblAddress WHERE Address = 'Vej 9'"));
            // Update replaces the address text, so the old value is no longer found.
            Assert.False(addresses.ContainsAdress("Vej 1"));
        }
    }
}
