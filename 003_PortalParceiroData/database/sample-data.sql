-- Sample data for the start command: the user "parceiro" (password "parceiro"), linked to two
-- stores, with sales and slips of today and yesterday.
INSERT INTO usuario VALUES (1, 'parceiro', 'Maria Aparecida Souza', '22935D7F7084B1EF474F7A006D2102CE', 1, 0, 1, '12345678901', 'parceiro@example.com');

INSERT INTO pessoa VALUES (10, 'Comercial Centro Ltda'), (20, 'Banca do Porto');
INSERT INTO pessoajuridica VALUES (10, 'Loja Centro'), (20, NULL);
INSERT INTO posagente VALUES (100, 10), (200, 20);
INSERT INTO posagentevenda VALUES (100, 501), (200, 502);
INSERT INTO posagenteusuarioportal VALUES (1, 100), (1, 200);

INSERT INTO snw_cuiaba_verifone.vw_snw_billet VALUES
    (9001, 123450001, 7001, 1, 11, 501, 31, current_date - 1 + time '18:00', current_date + 2, 100.00, 3.50, 'A', 'Emitido', 1, NULL, NULL),
    (9002, 123450002, 7002, 1, 12, 502, 32, current_date + time '08:00', current_date + 3, 40.00, 1.40, 'P', 'Pago', 2, 40.00, current_date + time '09:00');

INSERT INTO snw_cuiaba_verifone.vw_snw_transaction VALUES
    (80001, 1, current_date - 1 + time '09:15', current_date - 1 + time '09:16', 1, 11, 501, 31, 5001, 2, 7, '0001234567', 60.00, 0.60, 1, 'SAM01', 9001),
    (80002, 1, current_date - 1 + time '14:30', current_date - 1 + time '14:31', 1, 11, 501, 31, 5002, 2, 7, '0001234568', 40.00, 0.40, 1, 'SAM01', 9001),
    (80003, 1, current_date + time '07:45', current_date + time '07:46', 1, 12, 502, 32, 5003, 2, 7, '0009876543', 40.00, NULL, 1, 'SAM02', 9002),
    (80004, 1, current_date + time '10:05', NULL, 1, 11, 501, 31, 5004, 2, 7, '0001234569', 25.00, 0.25, 1, 'SAM01', NULL),
    (80005, 1, current_date + time '11:20', NULL, 1, 11, 501, 31, 5005, 2, 7, '0001234570', 15.00, 0.15, 0, 'SAM01', NULL);
