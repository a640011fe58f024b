-- Stand-in for the input method's user dictionary, Going32/profile.db: the columns that this
-- program uses. In WAL mode a reader left open does not lock out writers.
PRAGMA journal_mode=WAL;
CREATE TABLE IF NOT EXISTS profile (keystrokes TEXT, pattern TEXT, hits INTEGER, isCustom INTEGER, timestamp INTEGER);
