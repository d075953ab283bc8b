using System;
using System.Configuration;
using System.Data;
using MySqlConnector;

/// <summary>
/// Gives every page one DBManager over the connection string "ChallanDB" in Web.config.
/// </summary>
public class AccessDB
{
    public DBManager dbManager = new DBManager(ConfigurationManager.ConnectionStrings["ChallanDB"].ConnectionString);
}

/// <summary>
/// Runs one command at a time with the parameters set up before it. Open() makes the connection
/// ready; each Execute call closes it again, so callers never close it themselves.
/// </summary>
public class DBManager
{
    private readonly MySqlConnection connection;

    public DBManager(string connectionString)
    {
        connection = new MySqlConnection(connectionString);
    }

    /// <summary>
    /// The parameters of the last command. Output values are readable after it has run.
    /// </summary>
    public MySqlParameter[] Parameters { get; private set; }

    public void Open()
    {
        if (connection.State != ConnectionState.Open)
        {
            connection.Open();
        }
    }

    public void CreateParameters(int count)
    {
        Parameters = new MySqlParameter[count];
    }

    /// <summary>
    /// direction is "Input" or "Output"; size is used by text outputs only.
    /// </summary>
    public void AddParameters(int index, string name, object value, string direction, int size)
    {
        Parameters[index] = new MySqlParameter(name, value);
        Parameters[index].Direction = (ParameterDirection)Enum.Parse(typeof(ParameterDirection), direction);
        Parameters[index].Size = size;
    }

    public DataSet ExecuteDataSet(CommandType commandType, string commandText)
    {
        DataSet ds = new DataSet();
        try
        {
            new MySqlDataAdapter(CreateCommand(commandType, commandText)).Fill(ds);
        }
        finally
        {
            connection.Close();
        }
        return ds;
    }

    public int ExecuteNonQuery(CommandType commandType, string commandText)
    {
        try
        {
            return CreateCommand(commandType, commandText).ExecuteNonQuery();
        }
        finally
        {
            connection.Close();
        }
    }

    private MySqlCommand CreateCommand(CommandType commandType, string commandText)
    {
        Open();
        MySqlCommand command = new MySqlCommand(commandText, connection);
        command.CommandType = commandType;
        command.Parameters.AddRange(Parameters);
        return command;
    }
}
