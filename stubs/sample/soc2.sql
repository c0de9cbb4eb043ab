-- Second client: account 900000 has a balance that no field of the eCDF structure takes.
INSERT INTO SOCIETE VALUES ('Exemple Deux SARL', '3, route d''Arlon', 'L-8009 Strassen', '2018225678916', '34567890', 'B234567', 'EUR', 3);
INSERT INTO COMPTE VALUES ('900000', 'Compte d''attente');
INSERT INTO ECRITURE VALUES ('900000', '2020-05-05 00:00:00', 750.00, 0, 0);
INSERT INTO ECRITURE VALUES ('513000', '2020-05-05 00:00:00', 0, 750.00, 0);
