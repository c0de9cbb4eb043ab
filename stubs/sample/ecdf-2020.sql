-- eCDF structure of the annual accounts from 2020 on (eCDFBDD-2020.MDB), version 2250.
-- Nature N: amount = Sens x sum(debit - credit) of the accounts starting with one of the
-- ';'-separated prefixes of Comptes; E: number of employees; C: comment; K: Choice set to 1
-- when Comptes holds the name of the chosen company size.
CREATE TABLE CHAMP (Version INTEGER, TypeECDF VARCHAR(20), Code VARCHAR(10), Libelle VARCHAR(255), Nature VARCHAR(1), Comptes VARCHAR(255), Sens INTEGER);

INSERT INTO CHAMP VALUES (2250, 'CA_BILAN', '109', 'Immobilisations corporelles', 'N', '21;22;23', 1);
INSERT INTO CHAMP VALUES (2250, 'CA_BILAN', '163', 'Créances résultant de ventes et prestations de services', 'N', '411', 1);
INSERT INTO CHAMP VALUES (2250, 'CA_BILAN', '183', 'Avoirs en banques', 'N', '51', 1);
INSERT INTO CHAMP VALUES (2250, 'CA_BILAN', '301', 'Capital souscrit', 'N', '101', -1);
INSERT INTO CHAMP VALUES (2250, 'CA_BILAN', '321', 'Résultat de l''exercice', 'N', '6;7', -1);
INSERT INTO CHAMP VALUES (2250, 'CA_BILAN', '435', 'Dettes sur achats et prestations de services', 'N', '401', -1);

INSERT INTO CHAMP VALUES (2250, 'CA_BILANABR', '101', 'Actif immobilisé', 'N', '2', 1);
INSERT INTO CHAMP VALUES (2250, 'CA_BILANABR', '151', 'Actif circulant', 'N', '41;5', 1);
INSERT INTO CHAMP VALUES (2250, 'CA_BILANABR', '301', 'Capitaux propres', 'N', '1;6;7', -1);
INSERT INTO CHAMP VALUES (2250, 'CA_BILANABR', '401', 'Dettes', 'N', '40', -1);

INSERT INTO CHAMP VALUES (2250, 'CA_COMPP', '669', 'Résultat de l''exercice', 'N', '6;7', -1);
INSERT INTO CHAMP VALUES (2250, 'CA_COMPP', '671', 'Matières premières et consommables', 'N', '60', -1);
INSERT INTO CHAMP VALUES (2250, 'CA_COMPP', '701', 'Chiffre d''affaires net', 'N', '70', -1);

INSERT INTO CHAMP VALUES (2250, 'CA_COMPPABR', '651', 'Résultat brut', 'N', '60;70', -1);
INSERT INTO CHAMP VALUES (2250, 'CA_COMPPABR', '669', 'Résultat de l''exercice', 'N', '6;7', -1);

INSERT INTO CHAMP VALUES (2250, 'CA_PLANCOMPTA', '101', 'Classe 1 - Capitaux propres', 'N', '1', 1);
INSERT INTO CHAMP VALUES (2250, 'CA_PLANCOMPTA', '102', 'Classe 2 - Actifs immobilisés', 'N', '2', 1);
INSERT INTO CHAMP VALUES (2250, 'CA_PLANCOMPTA', '103', 'Classe 3 - Stocks', 'N', '3', 1);
INSERT INTO CHAMP VALUES (2250, 'CA_PLANCOMPTA', '104', 'Classe 4 - Tiers', 'N', '4', 1);
INSERT INTO CHAMP VALUES (2250, 'CA_PLANCOMPTA', '105', 'Classe 5 - Comptes financiers', 'N', '5', 1);
INSERT INTO CHAMP VALUES (2250, 'CA_PLANCOMPTA', '106', 'Classe 6 - Charges', 'N', '6', 1);
INSERT INTO CHAMP VALUES (2250, 'CA_PLANCOMPTA', '107', 'Classe 7 - Produits', 'N', '7', 1);
INSERT INTO CHAMP VALUES (2250, 'CA_PLANCOMPTA', '201', 'Nombre de salariés', 'E', '', 1);
INSERT INTO CHAMP VALUES (2250, 'CA_PLANCOMPTA', '202', 'Commentaire', 'C', '', 1);
INSERT INTO CHAMP VALUES (2250, 'CA_PLANCOMPTA', '301', 'Grande entreprise', 'K', 'eceGrandeEntreprise', 1);
INSERT INTO CHAMP VALUES (2250, 'CA_PLANCOMPTA', '302', 'Moyenne entreprise', 'K', 'eceMoyenneEntreprise', 1);
INSERT INTO CHAMP VALUES (2250, 'CA_PLANCOMPTA', '303', 'Petite entreprise', 'K', 'eceNonMicroEntreprise', 1);
INSERT INTO CHAMP VALUES (2250, 'CA_PLANCOMPTA', '304', 'Dispense de bilan', 'K', 'eceDispenseBilan', 1);
