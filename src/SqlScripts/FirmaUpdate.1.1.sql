-- Firmenupdate auf Version 1.1: die Version der Berechtigungen der Firma $PRÄFIX$
INSERT INTO master_tabellenversionen (Tabellenname, Version) VALUES ('$PRÄFIX$_Berechtigungen', 1);
