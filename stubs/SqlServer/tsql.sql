-- Stand-in for SQL Server: the T-SQL functions and operator the program's SQL calls, given to PostgreSQL.
CREATE OR REPLACE FUNCTION isnull(anyelement, anyelement) RETURNS anyelement
  AS 'SELECT coalesce($1, $2)' LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION getdate() RETURNS timestamp
  AS 'SELECT localtimestamp' LANGUAGE sql STABLE;
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);
