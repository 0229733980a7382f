/*
 * Holds this module's connection string name, table prefix and schema for its database.
 */
using Adp.Data;

namespace Rallavel.Bmm;

public static class RallavelBmmDbProperties
{
    public const string ConnectionStringName = "Bmm";

    public static string DbTablePrefix { get; set; } = AdpCommonDbProperties.DbTablePrefix;

    public static string DbSchema { get; set; } = "Bmm";
}
