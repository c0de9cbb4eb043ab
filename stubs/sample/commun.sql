-- IGE shared data: the client files, the agent's parameters and the document lists.
CREATE TABLE DOSSIER (Code VARCHAR(20) PRIMARY KEY, Nom VARCHAR(100), Chemin VARCHAR(255), NomBD VARCHAR(100));
CREATE TABLE PARAMETRE (MatriculeAgent VARCHAR(13), RCSAgent VARCHAR(10), TVAAgent VARCHAR(10), PrefixeECDF VARCHAR(6), CodeLangue VARCHAR(2));
CREATE TABLE LANGUE_DOCUMENT (Code VARCHAR(2) PRIMARY KEY, Description1 VARCHAR(50), Description2 VARCHAR(50), Description3 VARCHAR(50));
CREATE TABLE CATEGORIE_DOCUMENT (ID INTEGER PRIMARY KEY, Description1 VARCHAR(100), Description2 VARCHAR(100), Description3 VARCHAR(100));
CREATE TABLE TYPE_DOCUMENT (ID INTEGER, IDCategorie INTEGER, Description1 VARCHAR(100), Description2 VARCHAR(100), Description3 VARCHAR(100), PRIMARY KEY (ID, IDCategorie));

-- Chemin: the client's folder, relative to the shared folder; NomBD: its database on a server.
INSERT INTO DOSSIER VALUES ('SOC1', 'Société Exemple Un SA', 'SOC1', 'DATA_SOC1');
INSERT INTO DOSSIER VALUES ('SOC2', 'Exemple Deux SARL', 'SOC2', 'DATA_SOC2');
INSERT INTO PARAMETRE VALUES ('1975041212315', 'B12345', '12345678', 'FID001', 'FR');
INSERT INTO LANGUE_DOCUMENT VALUES ('DE', 'Allemand', 'Deutsch', 'German');
INSERT INTO LANGUE_DOCUMENT VALUES ('EN', 'Anglais', 'Englisch', 'English');
INSERT INTO LANGUE_DOCUMENT VALUES ('FR', 'Français', 'Französisch', 'French');
INSERT INTO CATEGORIE_DOCUMENT VALUES (1, 'Comptes annuels', 'Jahresabschluss', 'Annual accounts');
INSERT INTO CATEGORIE_DOCUMENT VALUES (2, 'Déclaration TVA', 'Mehrwertsteuererklärung', '');
INSERT INTO TYPE_DOCUMENT VALUES (1, 1, 'Complet', 'Vollständig', 'Complete');
INSERT INTO TYPE_DOCUMENT VALUES (2, 1, 'Abrégé', 'Verkürzt', 'Abridged');
INSERT INTO TYPE_DOCUMENT VALUES (1, 2, 'Mensuelle', 'Monatlich', 'Monthly');
