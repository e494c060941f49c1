-- Tabulka členů pro System.Web.Security.SqliteMembershipProvider z Mona (sloupce podle jeho dotazů).
-- Z ní vzniká App_Data/aspnetdb.sqlite (start-site.sh: sqlite3 aspnetdb.sqlite < aspnetdb.sql).
CREATE TABLE Users (
    pId char(36) NOT NULL PRIMARY KEY,
    Username varchar(255) NOT NULL,
    ApplicationName varchar(255) NOT NULL,
    Email varchar(128) NULL,
    Comment varchar(128) NULL,
    Password varchar(255) NOT NULL,
    PasswordQuestion varchar(255) NULL,
    PasswordAnswer varchar(255) NULL,
    IsApproved bit NULL,
    LastActivityDate datetime NULL,
    LastLoginDate datetime NULL,
    LastPasswordChangedDate datetime NULL,
    CreationDate datetime NULL,
    IsOnLine bit NULL,
    IsLockedOut bit NULL,
    LastLockedOutDate datetime NULL,
    FailedPasswordAttemptCount integer NULL,
    FailedPasswordAttemptWindowStart datetime NULL,
    FailedPasswordAnswerAttemptCount integer NULL,
    FailedPasswordAnswerAttemptWindowStart datetime NULL,
    UNIQUE (Username, ApplicationName)
);
