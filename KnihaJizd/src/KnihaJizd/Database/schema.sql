-- Databáze Knihy jízd (SQL Server i jeho náhrada ve stubs/SqlServer ji vytvoří z tohoto skriptu)
CREATE TABLE role (
    role_id int NOT NULL PRIMARY KEY,
    role_type nvarchar(20) NOT NULL
);
GO
CREATE TABLE [user] (
    user_id int NOT NULL PRIMARY KEY,
    user_login nvarchar(50) NOT NULL UNIQUE,
    user_password nvarchar(40) NOT NULL,
    user_email nvarchar(100) NULL,
    user_role int NOT NULL REFERENCES role (role_id)
);
GO
CREATE TABLE car (
    car_id int NOT NULL PRIMARY KEY,
    car_name nvarchar(50) NOT NULL
);
GO
CREATE TABLE user_car (
    user_car_user int NOT NULL REFERENCES [user] (user_id),
    user_car_car int NOT NULL REFERENCES car (car_id),
    PRIMARY KEY (user_car_user, user_car_car)
);
GO
CREATE TABLE drive (
    drive_id int NOT NULL PRIMARY KEY,
    drive_car int NOT NULL REFERENCES car (car_id),
    drive_start datetime NOT NULL,
    drive_end datetime NOT NULL,
    drive_location_start nvarchar(200) NULL,
    drive_location_end nvarchar(200) NULL,
    drive_km float NOT NULL,
    drive_time nvarchar(20) NOT NULL,
    drive_avg_speed float NOT NULL,
    drive_empty_start bit NOT NULL
);
GO
CREATE TABLE drive_point (
    drive_point_id int NOT NULL PRIMARY KEY,
    drive_point_drive int NOT NULL REFERENCES drive (drive_id),
    drive_point_car int NOT NULL,
    drive_point_date datetime NOT NULL,
    drive_point_iz int NOT NULL,
    drive_point_lt float NOT NULL,
    drive_point_ld float NOT NULL,
    drive_point_sp int NOT NULL,
    drive_point_hd int NOT NULL,
    drive_point_s1 int NOT NULL,
    drive_point_s2 int NOT NULL,
    drive_point_t1 float NOT NULL,
    drive_point_t2 float NOT NULL,
    drive_point_un float NOT NULL,
    drive_point_i int NOT NULL,
    drive_point_o int NOT NULL
);
GO
-- Sloupce 4 a 6 jsou čísla, poslední (drive_car) se do exportu nedává.
CREATE VIEW drive_view AS
SELECT drive_start AS [Začátek], drive_end AS [Konec], drive_location_start AS [Odkud], drive_location_end AS [Kam],
       drive_km AS [Vzdálenost (km)], drive_time AS [Doba jízdy], drive_avg_speed AS [Průměrná rychlost (km/h)], drive_car
FROM drive;
GO
INSERT INTO role (role_id, role_type) VALUES (1, 'admin');
INSERT INTO role (role_id, role_type) VALUES (2, 'user');
-- první přihlášení: admin / admin
INSERT INTO [user] (user_id, user_login, user_password, user_email, user_role) VALUES (1, 'admin', 'd033e22ae348aeb5660fc2140aec35850c4da997', 'admin@localhost', 1);
GO
