-- Konstantentabelle $KONSTANTEN$
CREATE TABLE $KONSTANTEN$ (
    ID uuid PRIMARY KEY,
    Gruppe varchar(50) NOT NULL,
    Bezeichnung varchar(100) NOT NULL
);
