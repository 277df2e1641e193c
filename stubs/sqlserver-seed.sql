-- The SQL Server stand-in's database (stubs/sqlserver.py): the tables that the data map's SQLServer reports read.
CREATE TABLE Products (Code INTEGER, Name TEXT, GroupName TEXT, Price REAL);
INSERT INTO Products VALUES
  (101, 'Green Tea', 'Drinks', 45000),
  (102, 'Black Tea', 'Drinks', 52000),
  (103, 'Coffee', 'Drinks', 98000),
  (104, 'Rice', 'Food', 120000),
  (105, 'Sugar', 'Food', 30000),
  (106, 'Salt', 'Food', 8000),
  (107, 'Soap', 'Home', 25000);
