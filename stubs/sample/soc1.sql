-- First client: every account is taken by a field of the eCDF structure.
INSERT INTO SOCIETE VALUES ('Société Exemple Un SA', '12, rue de la Gare', 'L-1611 Luxembourg', '2015221234580', '23456789', 'B123456', 'EUR', 12);
