-- Online family hub (OnlineFamilyHubViewModel, MySqlConnectionLib): the tables the hub reads and writes.
-- Dates are text "dd/MM/yyyy" as FamilyMenuExtension reads them; lists are text as the models split them:
-- menus.Domain = the menu's users "|email;permission|..." and menus.IP = its family ids "|id|...".
CREATE TABLE IF NOT EXISTS menus (
  ID        VARCHAR(64)  NOT NULL PRIMARY KEY,
  Name      VARCHAR(255) NOT NULL,
  Owner     VARCHAR(255) NOT NULL,
  Domain    TEXT         NOT NULL,
  IP        TEXT         NOT NULL,
  CountUser INT          NOT NULL DEFAULT 1,
  Date      VARCHAR(32)  NOT NULL
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS families (
  ID           VARCHAR(64)  NOT NULL PRIMARY KEY,
  Name         VARCHAR(255) NOT NULL,
  Owner        VARCHAR(255) NOT NULL,
  Size         VARCHAR(32)  NOT NULL DEFAULT '',
  Category     VARCHAR(255) NOT NULL DEFAULT '',
  RevitVersion VARCHAR(8)   NOT NULL,
  Copyright    VARCHAR(255) NOT NULL DEFAULT '',
  Tag          TEXT         NOT NULL,
  MenuIds      TEXT         NOT NULL,
  CountShare   INT          NOT NULL DEFAULT 0,
  CountDown    INT          NOT NULL DEFAULT 0,
  CountLike    INT          NOT NULL DEFAULT 0,
  IsApproved   VARCHAR(1)   NOT NULL DEFAULT '0'
) DEFAULT CHARSET = utf8mb4;

-- One row per user and family: a favourite counts once per user.
CREATE TABLE IF NOT EXISTS favorites (
  Email    VARCHAR(255) NOT NULL,
  FamilyId VARCHAR(64)  NOT NULL,
  PRIMARY KEY (Email, FamilyId)
) DEFAULT CHARSET = utf8mb4;

-- The hub's settings (MySqlAccLib.GetSoftWareInfors): admin e-mails and tags, each "a|b|c".
CREATE TABLE IF NOT EXISTS software (
  ID          INT  NOT NULL PRIMARY KEY,
  AdminEmails TEXT NOT NULL,
  Tags        TEXT NOT NULL
) DEFAULT CHARSET = utf8mb4;
INSERT IGNORE INTO software (ID, AdminEmails, Tags) VALUES (1, '', '');
