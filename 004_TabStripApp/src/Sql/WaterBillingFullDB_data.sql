-- ==== core ====
-- ==== end core ====
-- ==== accounting ====
-- ==== end accounting ====
-- ==== billing ====
-- ==== end billing ====
-- ==== tax ====
-- Tax: charge types the program starts with (no screen in the code adds them)
INSERT IGNORE INTO TaxDefinition (Code, Title) VALUES
  ('1', 'آب بها'),
  ('2', 'عوارض زباله'),
  ('3', 'عوارض نوسازی')
GO
-- ==== end tax ====
-- ==== sms ====
-- SMS: no seed rows (the SMS account row, table Info, is seeded by core)
GO
-- ==== end sms ====
-- ==== backup ====
-- ==== end backup ====
