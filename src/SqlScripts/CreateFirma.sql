-- Tabellen einer neuen Firma $PRÄFIX$: ihre Berechtigungen mit dem Firmenadministrator (Parameter Benutzername),
-- und die Textbausteine ihrer Artikeltabelle $ARTIKEL$, die sie mit anderen Firmen teilen kann
CREATE TABLE $PRÄFIX$_Berechtigungen (
    ID uuid PRIMARY KEY,
    Benutzername varchar(35) NOT NULL UNIQUE
);

INSERT INTO $PRÄFIX$_Berechtigungen (ID, Benutzername) VALUES (gen_random_uuid(), @Benutzername);

CREATE TABLE IF NOT EXISTS $TEXTBAUSTEINE$ (
    ID uuid PRIMARY KEY,
    Artikel uuid REFERENCES $ARTIKEL$ (ID),
    Text varchar(1000) NOT NULL
);
