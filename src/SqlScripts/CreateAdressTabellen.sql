-- Adresstabelle $ADRESSEN$, die Anrede aus der Konstantentabelle $KONSTANTEN$
CREATE TABLE $ADRESSEN$ (
    ID uuid PRIMARY KEY,
    Anrede uuid REFERENCES $KONSTANTEN$ (ID),
    Name varchar(100) NOT NULL,
    Strasse varchar(100),
    PLZ varchar(10),
    Ort varchar(100)
);
