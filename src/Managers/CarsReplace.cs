/*
 * Reads every row of the cars table into a new list of Car objects, each pairing a car number with
 * its replacement text, and makes it carsList.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using UniversalTimingClient.Model;

namespace UniversalTimingClient.Managers
{
    /// <summary>
    /// The car replacements that the workers apply, loaded from the database.
    /// </summary>
    public class CarsReplace
    {
        public List<Car> carsList { get; set; } = new List<Car>();

        public void GetList()
        {
            var cars = new List<Car>();
            using var db = Database.Open();
            using var cmd = new SQLiteCommand("SELECT Number, Replacement FROM cars", db);
            using var reader = cmd.ExecuteReader();
            while (reader.Read())
                cars.Add(new Car { Number = reader["Number"] as string, Replacement = reader["Replacement"] as string });
            // The list is assigned only after the reader finishes, so a failing read leaves the
            // previous carsList in place.
            carsList = cars;
        }
    }
}
