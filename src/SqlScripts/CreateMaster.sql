-- Masterdatenbank, Version 1.0.0

CREATE TABLE master_firmen (
    ID uuid PRIMARY KEY,
    Firmenbezeichnung varchar(50) NOT NULL,
    Adressen varchar(50) NOT NULL,
    Konstanten varchar(50) NOT NULL,
    Artikel varchar(50) NOT NULL,
    Textbausteine varchar(50) NOT NULL,
    TabellenPräfix varchar(50) NOT NULL,
    Lizenz varchar(1000) NOT NULL,
    LetzterZugriff timestamp NOT NULL
);

CREATE TABLE master_benutzer (
    ID uuid PRIMARY KEY,
    Benutzername varchar(35) NOT NULL UNIQUE,
    Passwort varchar(35) NOT NULL
);

INSERT INTO master_benutzer (ID, Benutzername, Passwort) VALUES (gen_random_uuid(), 'Administrator', '');

CREATE TABLE master_version (
    ID uuid PRIMARY KEY,
    Version varchar(100) NOT NULL,
    Datum timestamp NOT NULL
);

INSERT INTO master_version (ID, Version, Datum) VALUES (gen_random_uuid(), '1.0.0', CURRENT_DATE);

CREATE TABLE master_tabellen (
    ID uuid PRIMARY KEY,
    Typ varchar(35) NOT NULL,
    Name varchar(35) NOT NULL UNIQUE
);

CREATE TABLE master_pfade (
    UpdateURL varchar(255) NOT NULL
);

CREATE TABLE master_tabellenversionen (
    Tabellenname varchar(50) PRIMARY KEY,
    Version integer NOT NULL
);
