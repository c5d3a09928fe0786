-- The shop's database (PostgreSQL in place of SQL Server): the tables the jobs use.
CREATE TABLE IF NOT EXISTS "Parametros" ("Nome" varchar(100) PRIMARY KEY, "Valor" text);
CREATE TABLE IF NOT EXISTS "Vendas" ("id_Venda" serial PRIMARY KEY, "dt_nota" timestamp, "Serie" varchar(3), "Numero" integer NOT NULL DEFAULT 0, "XmlNFe" text, "EnviadoPDC" boolean NOT NULL DEFAULT false);
CREATE TABLE IF NOT EXISTS "Mercadorias" ("CodBar" varchar(20) PRIMARY KEY, "descricao" varchar(120), "Inativa" boolean NOT NULL DEFAULT false);
CREATE TABLE IF NOT EXISTS "FormasPgto" ("CodForma" integer PRIMARY KEY, "DescForma" varchar(40), "Inativa" boolean NOT NULL DEFAULT false);
CREATE TABLE IF NOT EXISTS "Funcionarios" ("Codigo" integer PRIMARY KEY, "Nome" varchar(30));
CREATE TABLE IF NOT EXISTS "Sequencias" ("Nome" varchar(40) PRIMARY KEY, "Codigo" integer NOT NULL);
