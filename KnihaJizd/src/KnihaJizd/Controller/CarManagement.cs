/*
 * Writes cars and their user assignments to the database with SQL Server commands. ImportCar works
 * on a connection the caller supplies: it inserts the car row first and then one user_car row per
 * user id. UpdateCar opens a Queries object and a transaction, renames the car, deletes every
 * user_car row for that car and inserts the given list. The assignments are therefore replaced
 * rather than merged. On any exception it rolls back and shows the error in a message box.
 */
namespace KnihaJizd.Controller
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;

    class CarManagement
    {
        public static void ImportCar(int id, string name, List<int> users, SqlConnection sqlConnection)
        {
            SqlCommand command = sqlConnection.CreateCommand();
            command.CommandText = "Insert into car (car_id, car_name) values (@car_id, @car_name)";
            command.Parameters.Add("@car_id", System.Data.SqlDbType.Int).Value = id;
            command.Parameters.Add("@car_name", System.Data.SqlDbType.NVarChar, 50).Value = name;
            // The car row is written before the loop, and the same command object is then reused
            // for each user_car insert by replacing its CommandText.
            command.ExecuteNonQuery();
            foreach (int user in users)
            {
                command.CommandText = "insert into user_car (user_car_user, user_car_car) values (" + user + "," + id + ")";
                command.ExecuteNonQuery();
            }
        }

        public static void UpdateCar(int carId, string carName, List<int> list)
        {
            using (Queries queries = new Queries())
            {
                // Every command below is attached to this transaction, so the rename, the delete
                // and the inserts are committed together or rolled back together in the catch.
                System.Data.SqlClient.SqlTransaction sqlTransaction = queries.BeginTransaction();
                try
                {
                    //update car name
                    SqlCommand updateCommand = DBConnection.Instance.GetConnection().CreateCommand();
                    updateCommand.Transaction = sqlTransaction;
                    updateCommand.CommandText = "update car set car_name = @car_name where car_id = @car_id";
                    // A null name is stored as an empty string rather than passed as a null
                    // parameter value.
                    updateCommand.Parameters.Add("@car_name", System.Data.SqlDbType.NVarChar, 50).Value = carName ?? string.Empty;
                    updateCommand.Parameters.Add("@car_id", System.Data.SqlDbType.Int).Value = carId;
                    updateCommand.ExecuteNonQuery();

                    //delete all connection with special carId
                    queries.UpdateDeleteQuery("delete from user_car where user_car_car = " + carId, sqlTransaction);

                    //insert new connection of user and car
                    SqlCommand command = DBConnection.Instance.GetConnection().CreateCommand();
                    command.Transaction = sqlTransaction;
                    command.CommandText = "insert into user_car (user_car_user, user_car_car) values (@user_car_user, @user_car_car)";
                    // Both parameters are declared once without values and filled for each user in
                    // the loop, so one command serves every insert; an empty list leaves the car
                    // with no users.
                    command.Parameters.Add("@user_car_user", System.Data.SqlDbType.Int);
                    command.Parameters.Add("@user_car_car", System.Data.SqlDbType.Int);

                    //iterate through users's connections
                    foreach (int userId in list)
                    {//nove pripojeni
                        command.Parameters["@user_car_user"].Value = userId;
                        command.Parameters["@user_car_car"].Value = carId;
                        command.ExecuteNonQuery();
                    }
                    // The commit is reached only if every insert succeeded, and only then is the
                    // confirmation shown.
                    sqlTransaction.Commit();
                    MyMessage.ShowInfo("Vozidlo bylo upraveno");
                }
                catch (Exception ex)
                {
                    // Rollback can throw too, so it has its own try; if it does, that failure is
                    // shown and the original error message is not.
                    try
                    {
                        // Attempt to roll back the transaction.
                        if (sqlTransaction != null)
                        {
                            sqlTransaction.Rollback();
                            MyMessage.ShowError(ex.Message);
                        }
                    }
                    catch (Exception exRollback)
                    {
                        MyMessage.ShowError("Rollback nebyl proveden!" + exRollback.Message);
                    }
                }
            }
        }
    }
}
