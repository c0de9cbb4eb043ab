-- History database (the file that HISTOMDB names): one HISTORIQUE row a run, its error lines
-- in MESSAGE with IDTypeMessage = 1.
CREATE TABLE DOSSIER (ID INTEGER PRIMARY KEY AUTOINCREMENT, Code VARCHAR(20), Nom VARCHAR(100));
CREATE TABLE TYPE_DOCUMENT (ID INTEGER PRIMARY KEY, Description1 VARCHAR(100), Description2 VARCHAR(100), Description3 VARCHAR(100));
CREATE TABLE HISTORIQUE (ID INTEGER PRIMARY KEY AUTOINCREMENT, IDDossier INTEGER, DateHisto DATETIME, IDTypeDocument INTEGER, Annee SMALLINT, Periode VARCHAR(30),
                         FichierHisto VARCHAR(255), CompteBilan BIT, ComptePP BIT, PlanComptable BIT, Transferer BIT);
CREATE TABLE MESSAGE (ID INTEGER PRIMARY KEY AUTOINCREMENT, IDHistorique INTEGER, IDTypeMessage INTEGER, DateMessage DATETIME, TexteMessage VARCHAR(255));

INSERT INTO TYPE_DOCUMENT VALUES (1, 'Complet', 'Vollständig', 'Complete');
INSERT INTO TYPE_DOCUMENT VALUES (2, 'Abrégé', 'Verkürzt', 'Abridged');
