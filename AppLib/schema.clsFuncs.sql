-- Tables and columns that clsFuncs's SQL needs beyond schema.sql (to be merged into it).

-- Card number of a transaction (InsertDeviceTransactionLog with a card).
ALTER TABLE devicetransactionlog ADD COLUMN IF NOT EXISTS cardno VARCHAR(50) NOT NULL DEFAULT '';

-- Devices (terminals, door controllers) and their activation.
CREATE TABLE IF NOT EXISTS device (
  iddevice INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  DeviceName VARCHAR(200) NOT NULL DEFAULT '',
  SerialNo VARCHAR(100) NOT NULL DEFAULT '',
  IPAddress VARCHAR(100) NOT NULL DEFAULT '',
  ActivationKey VARCHAR(200) NOT NULL DEFAULT '',
  IsEnabled INT NOT NULL DEFAULT 1,
  KEY ix_device_serialno (SerialNo)
);
