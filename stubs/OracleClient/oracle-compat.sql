-- Part of the Oracle stand-in (stubs/OracleClient): the Oracle functions that the portal's SQL
-- uses and PostgreSQL lacks.
CREATE OR REPLACE FUNCTION trunc(timestamp) RETURNS date AS 'SELECT $1::date' LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION nvl(anycompatible, anycompatible) RETURNS anycompatible AS 'SELECT COALESCE($1, $2)' LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION to_char(numeric) RETURNS text AS 'SELECT $1::text' LANGUAGE sql IMMUTABLE;
