-- Artikeltabelle $ARTIKEL$, die Einheit aus der Konstantentabelle $KONSTANTEN$
CREATE TABLE $ARTIKEL$ (
    ID uuid PRIMARY KEY,
    Einheit uuid REFERENCES $KONSTANTEN$ (ID),
    Artikelnummer varchar(35) NOT NULL UNIQUE,
    Bezeichnung varchar(100) NOT NULL,
    Preis numeric(12, 2)
);
