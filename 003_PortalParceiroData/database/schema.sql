-- Schema of the portal's database, in PostgreSQL's dialect as the Oracle stand-in serves it
-- (stubs/OracleClient/oracle-compat.sql loads first).

CREATE SEQUENCE seq_usuario START 1000;

CREATE TABLE usuario (
    idusuario        numeric PRIMARY KEY,
    login            varchar(30) NOT NULL UNIQUE,
    nomecompleto     varchar(100) NOT NULL,
    senha            varchar(50) NOT NULL,
    situacao         numeric NOT NULL,
    altsenhaprxlogin numeric NOT NULL,
    tipoacesso       numeric NOT NULL,
    cpf              varchar(14),
    email            varchar(100)
);

CREATE TABLE auditoria (
    idauditoria      serial PRIMARY KEY,
    idempresa        varchar(20),
    idusuario        varchar(20),
    siglamodulo      varchar(10),
    estacaotrabalho  varchar(100),
    url              varchar(500),
    auditar          varchar(1),
    idfuncionalidade varchar(10),
    datahora         timestamp NOT NULL DEFAULT now()
);

CREATE TABLE pessoa (
    idpessoa   numeric PRIMARY KEY,
    nomepessoa varchar(100) NOT NULL
);

CREATE TABLE pessoajuridica (
    idpessoa     numeric PRIMARY KEY REFERENCES pessoa,
    nomefantasia varchar(100)
);

CREATE TABLE posagente (
    idagente numeric PRIMARY KEY,
    idpessoa numeric NOT NULL REFERENCES pessoa
);

CREATE TABLE posagentevenda (
    idagente   numeric PRIMARY KEY REFERENCES posagente,
    codintloja integer NOT NULL
);

CREATE TABLE posagenteusuarioportal (
    idusuario numeric REFERENCES usuario,
    idagente  numeric REFERENCES posagente,
    PRIMARY KEY (idusuario, idagente)
);

CREATE SCHEMA snw_cuiaba_verifone;

CREATE TABLE snw_cuiaba_verifone.vw_snw_billet (
    id_boleto        numeric PRIMARY KEY,
    nn_boleto        numeric NOT NULL,
    num_pedido       numeric NOT NULL,
    id_rede_vendas   numeric NOT NULL,
    id_credenciado   numeric NOT NULL,
    id_loja          integer NOT NULL,
    id_terminal      numeric NOT NULL,
    data_emissao     timestamp NOT NULL,
    data_vencimento  timestamp NOT NULL,
    valor_boleto     numeric NOT NULL,
    valor_comissao   numeric NOT NULL,
    situacao_pedido  varchar(1) NOT NULL,
    situacao_boleto  varchar(20) NOT NULL,
    status_boleto    numeric NOT NULL,
    valor_pago       numeric,
    data_pagamento   timestamp
);

CREATE TABLE snw_cuiaba_verifone.vw_snw_transaction (
    id_transacao         numeric PRIMARY KEY,
    tipo_transacao       numeric NOT NULL,
    datahora_transacao   timestamp NOT NULL,
    datahora_confirmacao timestamp,
    id_rede_vendas       numeric NOT NULL,
    id_credenciado       numeric NOT NULL,
    id_loja              integer NOT NULL,
    id_terminal          numeric NOT NULL,
    id_sessao            numeric NOT NULL,
    id_tipoterminal      numeric NOT NULL,
    id_produto           numeric NOT NULL,
    num_cartotransp      varchar(20) NOT NULL,
    valor_transacao      numeric NOT NULL,
    valor_taxa           numeric,
    status_transacao     numeric NOT NULL,
    numero_sam           varchar(20) NOT NULL,
    id_boleto            numeric REFERENCES snw_cuiaba_verifone.vw_snw_billet
);

-- VendaRepository also reaches the slips without the schema.
CREATE VIEW vw_snw_billet AS SELECT * FROM snw_cuiaba_verifone.vw_snw_billet;

CREATE FUNCTION auditar(vidempresa text, vidusuario text, vsiglamodulo text, vestacaotrabalho text,
                        vurl text, vauditar text, vidfuncionalidade text) RETURNS void AS $$
    INSERT INTO auditoria (idempresa, idusuario, siglamodulo, estacaotrabalho, url, auditar, idfuncionalidade)
    VALUES (vidempresa, vidusuario, vsiglamodulo, vestacaotrabalho, vurl, vauditar, vidfuncionalidade);
$$ LANGUAGE sql;

-- Maintenance of USUARIO: vDML I (insert, a new id when none is given), A (update) or E (delete).
CREATE FUNCTION spmntusuario(vdml text, INOUT vidusuario numeric, vlogin text, vnomecompleto text, vsenha text,
                             vsituacao numeric, valtsenhaprxlogin numeric, vtipoacesso numeric, vcpf text,
                             vemail text, OUT vretorno text) AS $$
BEGIN
    IF vdml = 'I' THEN
        vidusuario := COALESCE(NULLIF(vidusuario, 0), nextval('seq_usuario'));
        INSERT INTO usuario VALUES (vidusuario, vlogin, vnomecompleto, vsenha, vsituacao, valtsenhaprxlogin, vtipoacesso, vcpf, vemail);
        vretorno := 'Usuário incluído';
    ELSIF vdml = 'A' THEN
        UPDATE usuario SET login = vlogin, nomecompleto = vnomecompleto, senha = vsenha, situacao = vsituacao,
               altsenhaprxlogin = valtsenhaprxlogin, tipoacesso = vtipoacesso, cpf = vcpf, email = vemail
         WHERE idusuario = vidusuario;
        vretorno := 'Usuário alterado';
    ELSIF vdml = 'E' THEN
        DELETE FROM usuario WHERE idusuario = vidusuario;
        vretorno := 'Usuário excluído';
    ELSE
        RAISE EXCEPTION 'DML inválido: %', vdml;
    END IF;
END;
$$ LANGUAGE plpgsql;
