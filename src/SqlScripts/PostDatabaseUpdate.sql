-- Nach jedem Datenbankupdate: die Statistiken der Tabellen neu erheben
ANALYZE;
