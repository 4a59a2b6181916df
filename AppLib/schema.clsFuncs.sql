-- Columns that clsFuncs's SQL needs beyond schema.sql (to be merged into it).

-- The activation key stored for a device (clsFuncs.UpdateDeviceActivationInfo, GetDeviceActivationKey).
ALTER TABLE device ADD COLUMN IF NOT EXISTS ActivationKey VARCHAR(200) NOT NULL DEFAULT '';
