-- Datenbankupdate auf Version 1.1: die Versionen der Mastertabellen werden in master_tabellenversionen geführt
INSERT INTO master_tabellenversionen (Tabellenname, Version) VALUES
    ('master_firmen', 1),
    ('master_benutzer', 1),
    ('master_version', 1),
    ('master_tabellen', 1),
    ('master_pfade', 1),
    ('master_tabellenversionen', 1);
