/*
 * Holds a MySQL script template that creates a database only if it does not already exist, filled
 * in through string.Format with the database name as {0}.
 */
namespace ServerManager.Lib.Data.MySQL
{
	public class BaseMySQLResources
	{
		/// <summary>
		/// The script defines a temporary procedure, calls it with NULL character set and
		/// collation, and then drops it. The name lands inside a quoted literal, so callers must
		/// escape backslashes and quotes first.
		/// </summary>
		public static readonly string CREATE_DATABASE_IF_NOT_EXISTS = 
@"
DROP PROCEDURE IF EXISTS cbsp_CreateDatabaseIfNotExists;
CREATE PROCEDURE cbsp_CreateDatabaseIfNotExists
(
	IN	database_name		varchar(255),
	IN	character_set_name	varchar(30),
	IN	collation_name		varchar(30)
)
BEGIN

	SET @dck  = determine_character_set(character_set_name);
	SET @dcst = determine_collation(character_set_name, collation_name);
	
	IF @dck IS NULL OR @dcst IS NULL THEN
	BEGIN
		SET @sql = CONCAT(""CREATE DATABASE IF NOT EXISTS "", database_name);
	END;
	ELSE
	BEGIN
		SET @sql = CONCAT(
			""CREATE DATABASE IF NOT EXISTS "", database_name, "" "", 
			""CHARACTER SET "", @dck, "" "", 
			""COLLATE "", @dcst);
	END;
	END IF; 
	
	SET @sql = CONCAT(@sql, "";"");
	
	-- select @sql;
	-- select @dck, @dcst;
	
	PREPARE stmt FROM @sql;
	EXECUTE stmt;
	DEALLOCATE PREPARE stmt;
END;

call cbsp_CreateDatabaseIfNotExists('{0}',NULL,NULL);
drop procedure if exists cbsp_CreateDatabaseIfNotExists;";
	}
}
