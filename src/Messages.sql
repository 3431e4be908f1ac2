CREATE TABLE Messages
(
    [key] nvarchar(200) NOT NULL PRIMARY KEY,
    [Default] nvarchar(4000) NULL,
    [en] nvarchar(4000) NULL,
    [fr] nvarchar(4000) NULL,
    [fr-CA] nvarchar(4000) NULL
);
