-- Drops every procedure of WaterBillingV2, so that WaterBillingFullDB_StoreProc can create them
-- all anew at an upgrade. Functions are kept.
USE WaterBillingV2
GO
BEGIN NOT ATOMIC
  DECLARE v_name VARCHAR(64);
  DECLARE v_done BOOLEAN DEFAULT FALSE;
  DECLARE c_procs CURSOR FOR
    SELECT ROUTINE_NAME FROM information_schema.ROUTINES
    WHERE ROUTINE_SCHEMA = 'WaterBillingV2' AND ROUTINE_TYPE = 'PROCEDURE';
  DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_done = TRUE;
  OPEN c_procs;
  drop_loop: LOOP
    FETCH c_procs INTO v_name;
    IF v_done THEN
      LEAVE drop_loop;
    END IF;
    SET @drop_proc = CONCAT('DROP PROCEDURE IF EXISTS `', v_name, '`');
    PREPARE drop_stmt FROM @drop_proc;
    EXECUTE drop_stmt;
    DEALLOCATE PREPARE drop_stmt;
  END LOOP;
  CLOSE c_procs;
END
GO
